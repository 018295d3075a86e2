/*
 * Controller for the main game scene. It keeps one panel at a time visible over the background and
 * lets the player place a food or an item into placement slots. It also runs a short "more" flow
 * for slots that hold an actor and drives several ad panels. Almost every screen method first
 * calls resetAllUI, which hides the known panels, and then turns on its own panel. Start acts on
 * pending food, item and help requests stored in _Global, and Update polls AdVideo to show the
 * reward panel. Slot state lives in _Global's PlacementData entries, and MainRoot.resetPlacement
 * is called after each placement.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// These attributes make Unity add MainRoot and ScreenShot with this component, which the unchecked
/// GetComponent calls below rely on.
/// </summary>
[RequireComponent(typeof(MainRoot))]
[RequireComponent(typeof(ScreenShot))]
public class MAINsceneScript : MonoBehaviour
{
    public GameObject _background;
    public GameObject _UIMainButton;
    public GameObject _UIflower;
    public GameObject _Queen;
    public GameObject _QueenSuccess;
    public GameObject _SELECT;
    public GameObject _UIparent;
    public GameObject _More1;
    public GameObject _More2;
    public GameObject _MoreSuccess;
    public GameObject _MoreFailed;
    public GameObject _nendAD;
    public GameObject _nendADchoice;
    public GameObject _nendADchoiceEnd;
    /// <summary>
    /// Sprites for the two "Play" images in the More2 panel; openMORE2 only sets them when there
    /// are at least two, so it can pick two different ones.
    /// </summary>
    public Sprite[] _play;

    /// <summary>
    /// Stays -1 until openNendAd picks an owned actor; openNendAdChoice and openNendAdChoiceEnd
    /// read it, so they expect openNendAd to have run and succeeded.
    /// </summary>
    private int _nendAdActorID = -1;



    //------------------------------------------------------------------
    public GameObject searchGameObject(Transform parent, string name)
    {
        // FindChild returns null for a missing child, so reading .gameObject then throws a
        // NullReferenceException; callers must pass names that exist under the parent.
        return parent.FindChild(name).gameObject;
    }

    //------------------------------------------------------------------
    void Start()
    {
        PotalScript.playBGM();

        // Registers two callbacks with the shared menu: one that only hides all panels, and one
        // that goes back to the main buttons without a sound.
        CommonMenuScript.Instance.menuInit(this, _UIparent.transform,
            delegate()
            {
                resetAllUI();
            },
            delegate()
            {
                openMainUI(false);
            });

        AdBanner.openBanner(0);
        AdBanner.openInterstitial(1);
        // Hidden first so the ad panel only shows when openNendAd below actually picks an actor.
        _nendAD.SetActive(false);
        // About a one-in-five chance per scene start; openNendAd can still return without showing
        // anything when fewer than two actors are owned.
        if(UnityEngine.Random.value < 0.20f)
        {
            openNendAd();
        }

        // 背景変更処理
        resetBG();

        // A pending value is cleared before it is acted on, so it is handled only once; a name
        // starting with "park" changes the background, and any other name is placed as food.
        string food = _Global.Instance.getCurrentSettingFood();
        if (!food.Equals(string.Empty))
        {
            _Global.Instance.setCurrentSettingFood(string.Empty);
            // パークだった場合
            if (food.StartsWith("park"))
            {
                //背景変更する
                changeBG(food);
            }
            else
            {
                // 餌だった場合
                GetComponent<MainRoot>().CurrentFood = food;
                openSelectModeFood();
            }
        }

        string item = _Global.Instance.getCurrentSettingItem();
        // If both a food and an item are pending, the item screen opens last and replaces the food
        // layout, because it hides POS0 and shows POS1 to POS4 instead.
        if (item.Equals(string.Empty) == false)
        {
            _Global.Instance.setCurrentSettingItem(string.Empty);
            GetComponent<MainRoot>().CurrentItem = item;
            openSelectModeItem();
        }

        // The flag is reset before the help opens, so help is not shown again on the next load.
        if(_Global.Instance.getWantHelp())
        {
            _Global.Instance.resetWantHelp();
            CommonMenuScript.Instance.openHelp(this);
        }
    }

    //------------------------------------------------------------------
    void OnDisable()
    {
        // Closes the banner opened with the same index in Start.
        AdBanner.closeBanner(0);
    }

    //------------------------------------------------------------------
    void Update()
    {
        // クイン広告表示完了チェック
        if (AdVideo.isComp())
        {
            // Reset comes before the success panel so that one finished video grants the reward
            // only once, not on every frame.
            AdVideo.reset();
            openQueenSuccess();
        }
    }

    //------------------------------------------------------------------
    void changeBG(string filename)
    {
        // The name is stored in _Global first, because resetBG reads it back from there.
        _Global.Instance.setBackgroundName(filename);
        resetBG();
    }

    //------------------------------------------------------------------
    void resetBG()
    {
        string backgroundName = _Global.Instance.getBackgroundName();
        // Loads every "park" sprite and does a linear search for the stored name; if no key
        // matches, the background sprite stays as it was.
        Dictionary<string, Sprite> resouces = BUF.Instance.LoadAll("park");
        
        foreach(KeyValuePair<string, Sprite> entry in resouces)
        {
            if(entry.Key.Equals(backgroundName))
            {
                _background.GetComponent<Image>().sprite = entry.Value;
                break;
            }
        }
    }

    //------------------------------------------------------------------
    public void resetAllUI()
    {
        // Background and flower stay on; _nendAD is not touched here, so the small ad panel
        // survives panel changes until a choice handler hides it.
        _background.SetActive(true);
        _UIMainButton.SetActive(false);
        _UIflower.SetActive(true);
        _Queen.SetActive(false);
        _QueenSuccess.SetActive(false);
        _SELECT.SetActive(false);
        _More1.SetActive(false);
        _More2.SetActive(false);
        _nendADchoice.SetActive(false);
        _nendADchoiceEnd.SetActive(false);
        _MoreSuccess.SetActive(false);
        _MoreFailed.SetActive(false);

        // Screenshot panels belong to the ScreenShot component, so they are closed through it
        // rather than by a field here.
        GetComponent<ScreenShot>().closeAll();
    }

    //------------------------------------------------------------------
    public void openScreenShot()
    {
        MySoundPlayer.Instance.playSE("se01");

        resetAllUI();

        // Opens the screenshot view on a cleared screen; only the background and flower remain
        // behind it.
        GetComponent<ScreenShot>().openScreenShot();
    }

    //------------------------------------------------------------------
    public void openMainUI(bool playSE)
    {
        if( playSE)
        {
            MySoundPlayer.Instance.playSE("se01");
        }
        resetAllUI();

        // The main buttons are the only panel turned on after the reset.
        _UIMainButton.SetActive(true);
    }

    //------------------------------------------------------------------
    public void openMenu()
    {
        resetAllUI();

        // Clears the scene panels first so the shared menu is not drawn over another panel.
        CommonMenuScript.Instance.openMenu();
    }

    //------------------------------------------------------------------
    public void openQueen()
    {
        MySoundPlayer.Instance.playSE("se01");

        resetAllUI();

        // Opens the video offer panel; showVideo starts the video and Update handles its
        // completion.
        _Queen.SetActive(true);

    }

    //------------------------------------------------------------------
    public void showVideo()
    {

        // The count is raised before the attempt, even if the video fails to start; panels are
        // cleared only when AdVideo.show reports true.
        _Global.Instance.addQueenCount();

        if( AdVideo.show())
        {
            resetAllUI();
        }

    }

    //------------------------------------------------------------------
    public void openQueenSuccess()
    {
        resetAllUI();

        _QueenSuccess.SetActive(true);

        // Covers slots 0 to 4. Each slot that is in use but has no actor yet and a catch state of
        // 0 gets its wait timer set to 0.1, far below the 600, 1800 or 5400 given at placement.
        for (int i = 0; i <= 4; ++i)
        {
            var pd = _Global.Instance.getPlacement(i);
            if (pd.getAppend() == false || pd._catchState != 0 || pd._actorId != 0) continue;

            pd._waitTimer = 0.1f;

        }

        MySoundPlayer.Instance.playSE("se06");
    }

    //------------------------------------------------------------------
    public void openSelectModeItem()
    {
        resetAllUI();

        _SELECT.SetActive(true);

        // テキストは消しておく
        var go = searchGameObject(_SELECT.transform, "POS0");
        go.SetActive(false);


        for (int i = 1; i <= 4; ++i)
        {
            // イベント設定
            go = searchGameObject(_SELECT.transform, "POS" + i);
            var button = go.GetComponent<Button>();
            // Listeners are cleared every time the screen opens so that handlers do not pile up
            // and run more than once.
            button.onClick.RemoveAllListeners();

            PlacementData pd = _Global.Instance.getPlacement(i);
            // A slot counts as taken when it has an actor or a nonzero lost id; taken slots are
            // hidden and get no handler.
            bool isset = pd._actorId != 0 || 0 != pd._lostId;
            go.gameObject.SetActive(!isset);
            if (isset) continue;

            // C# for loops share one variable across iterations, so the slot index is copied for
            // the closure; without this every button would use the value left after the loop
            // ended.
            var index = i;
            button.onClick.AddListener(delegate() {
                MySoundPlayer.Instance.playSE("se01");

                // アイテムデータを探す
                string name = GetComponent<MainRoot>().CurrentItem;
                // The item's ratios decide below which of the three wait timers the slot gets.
                _ITEM_DATA data = _Global.Instance._dataITEM.search(name);

                // 配置
                var pdx = _Global.Instance.getPlacement(index);
                // Resets the slot, turns it on and records the placement time before the timer is
                // chosen.
                pdx.resetPD();
                pdx.AppendON();
                pdx._spriteName = name;
                pdx._lastChkTimer = Utility.currentTimeSeconds();

                int max = data._blueRatio + data._redRatio + data._goldRatio;
                // Worked example: blue 50, red 30, gold 20 gives max 100 and rnd in 0..99, so
                // 0..49 picks the 600 s timer, 50..79 the 1800 s timer and 80..99 the 5400 s
                // timer. A max of zero would make the modulo throw.
                int rndm = (int)(UnityEngine.Random.value * 999999);
                int rnd = rndm % max;

                if (rnd < data._blueRatio)
                {
                    pdx._timerId = 0;
                    pdx._waitTimer = 600;
                } else if (rnd < data._blueRatio + data._redRatio)
                {
                    pdx._timerId = 1;
                    pdx._waitTimer = 1800;
                } else
                {
                    pdx._timerId = 2;
                    pdx._waitTimer = 5400;
                }

                // The pending item is cleared before the refresh so that it cannot be placed
                // twice.
                GetComponent<MainRoot>().CurrentItem = string.Empty;
                GetComponent<MainRoot>().resetPlacement();
                openMainUI(false);

                MySoundPlayer.Instance.playSE("se04");
            });
        }


    }

    //------------------------------------------------------------------
    public void openSelectModeFood()
    {
        resetAllUI();

        _SELECT.SetActive(true);

        // POS0にだけ押した時の処理を登録
        var go = searchGameObject(_SELECT.transform, "POS0");
        // Food always goes to slot 0, so only POS0 is shown and wired, even when slot 0 already
        // holds something.
        go.SetActive(true);
        var button = go.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(delegate() {
            MySoundPlayer.Instance.playSE("se01");

            // 配置
            var pd = _Global.Instance.getPlacement(0);
            // Any earlier contents of slot 0 are reset away before the new food is stored.
            pd.resetPD();
            pd.AppendON();
            pd._spriteName = GetComponent<MainRoot>().CurrentFood;
            pd._lastChkTimer = Utility.currentTimeSeconds();


            // The pending food is cleared and the placements are refreshed before returning to the
            // main buttons.
            GetComponent<MainRoot>().CurrentFood = string.Empty;
            GetComponent<MainRoot>().resetPlacement();

            openMainUI(false);

            MySoundPlayer.Instance.playSE("se04");
        });

        // POS1～POS4は非表示にっ
        go = searchGameObject(_SELECT.transform, "POS1");
        // POS1 to POS4 are hidden so that the slot 0 button is the only choice.
        go.gameObject.SetActive(false);
        go = searchGameObject(_SELECT.transform, "POS2");
        go.gameObject.SetActive(false);
        go = searchGameObject(_SELECT.transform, "POS3");
        go.gameObject.SetActive(false);
        go = searchGameObject(_SELECT.transform, "POS4");
        go.gameObject.SetActive(false);


    }

    //------------------------------------------------------------------
    public void openMORE(int pos)
    {
        PlacementData pd = _Global.Instance.getPlacement(pos);
        // Only a slot that is in use and holds an actor starts the flow; the play count for that
        // actor is raised before the coroutine runs.
        if (pd.getAppend() == false || pd._actorId == 0) return;

        string actorKey = pd._actorId.ToString();
        _Global.Instance.addACTORmoreplayCount(actorKey);

        StartCoroutine(openMORE2(pos));
    }

    //------------------------------------------------------------------
    private IEnumerator openMORE2(int pos)
    {
        PlacementData pd = _Global.Instance.getPlacement(pos);
        // Repeats the slot check and keeps the actor id in a local for the panels that follow.
        if (pd.getAppend() == false || pd._actorId == 0) yield break;

        int AID = pd._actorId;


        resetAllUI();

        _More1.SetActive(true);

        // More1 stays up for one second, then is replaced by More2.
        yield return new WaitForSeconds(1.0f);

        resetAllUI();

        _More2.SetActive(true);

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_More2, "Actor", chara);

        _ACTOR_DATA DATA = _Global.Instance._dataACTOR.get(AID);

        Utility.setChildComponentText(_More2, "Text1", DATA.moreText);

        // Draws two different indices until they differ. Example: with MAX 3 and Random.value 0.5,
        // 49999 % 3 gives 1.
        int MAX = _play.Length;
        int A = 0;
        int B = 0;
        if (2 <= MAX)
        {
            while (A == B)
            {
                A = (int)(UnityEngine.Random.value * 99999) % MAX;
                B = (int)(UnityEngine.Random.value * 99999) % MAX;
            }

            Utility.setChildComponentSprite(_More2, "Play1", _play[A]);
            Utility.setChildComponentSprite(_More2, "Play2", _play[B]);
        }


        // Both buttons get the same action, so the choice does not matter: Random.value <= 0.5
        // opens success, otherwise failed.
        UnityEngine.Events.UnityAction action =
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                if (UnityEngine.Random.value <= 0.5f)
                {
                    openMoreSuccess(pos);
                }
                else
                {
                    openMoreFailed(pos);
                }

            };

        Utility.setChildComponentButtonListener(_More2, "Button1", action);
        Utility.setChildComponentButtonListener(_More2, "Button2", action);

    }

    //------------------------------------------------------------------
    private void openMoreSuccess(int pos)
    {
        resetAllUI();

        _MoreSuccess.SetActive(true);

        // キャラ画像を反映
        PlacementData pd = _Global.Instance.getPlacement(pos);
        // The actor id is read before resetPD clears the slot further down.
        int AID = pd._actorId;

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_MoreSuccess, "Actor", chara);

        _ACTOR_DATA DATA = _Global.Instance._dataACTOR.get(AID);

        Utility.setChildComponentText(_MoreSuccess, "Text", DATA.moreSuccess);
        // The seal count is taken before resetPD, because it is computed from the slot; a count of
        // 4 passes 8 to oreiSeal.
        int sealCount = GetComponent<MainRoot>().getAppendSealCount(pd);
        GetComponent<MainRoot>().oreiSeal(3, sealCount * 2);
        
        // Clearing the slot ends this actor's placement, so the slot can be used again.
        pd.resetPD();

        Utility.setChildComponentButtonListener(_MoreSuccess, "Button",
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                openMainUI(false);

            });

    }

    //------------------------------------------------------------------
    private void openMoreFailed(int pos)
    {
        resetAllUI();

        _MoreFailed.SetActive(true);

        // キャラ画像を反映
        PlacementData pd = _Global.Instance.getPlacement(pos);
        int AID = pd._actorId;

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_MoreFailed, "Actor", chara);

        _ACTOR_DATA DATA = _Global.Instance._dataACTOR.get(AID);

        Utility.setChildComponentText(_MoreFailed, "Text", DATA.moreFalied);

        // On failure the slot is cleared the same way, but no seals are given.
        pd.resetPD();

        Utility.setChildComponentButtonListener(_MoreFailed, "Button",
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                openMainUI(false);

            });
        
    }

    //------------------------------------------------------------------
    public void openNendAd()
    {
        // Collects the ids of owned actors from entries 1 to size, skipping entries whose ID is 0.
        List<int> ids = new List<int>();

        var size = _Global.Instance._dataACTOR.size();
        for (int i = 1; i <= size; ++i)
        {
            _ACTOR_DATA data = _Global.Instance._dataACTOR.get(i);
            if (data.ID == 0) continue;

            bool have = _Global.Instance.getACTORhave(data.ID.ToString());
            if (have == false) continue;

            ids.Add(data.ID);
        }

        var count = ids.Count;
        // At least two owned actors are needed; otherwise nothing is shown and _nendAdActorID
        // keeps its old value.
        if (count <= 1) return;

        // Random.value can be exactly 1.0, which gives count; the modulo wraps that to 0. Example:
        // count 3 and value 0.7 pick index 2.
        var rndm = (int)(UnityEngine.Random.value * count);
        var rnd = rndm % count;

        _nendAdActorID = ids[rnd];




        int AID = _nendAdActorID;


        _nendAD.SetActive(true);

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_nendAD, "Button", chara);
        // Same wrap as above, giving 0 to 3; exactly one of the four icons is enabled.
        int rndtype = (int)(UnityEngine.Random.value * 4) % 4;
        _nendAD.transform.FindChild("Icon0").GetComponent<Image>().enabled = rndtype == 0;
        _nendAD.transform.FindChild("Icon1").GetComponent<Image>().enabled = rndtype == 1;
        _nendAD.transform.FindChild("Icon2").GetComponent<Image>().enabled = rndtype == 2;
        _nendAD.transform.FindChild("Icon3").GetComponent<Image>().enabled = rndtype == 3;
    }


    //------------------------------------------------------------------
    public void openNendAdChoice()
    {
        // Uses the actor picked by openNendAd; at -1 the sprite and data lookups use an id that no
        // actor has.
        int AID = _nendAdActorID;

        MySoundPlayer.Instance.playSE("se01");

        resetAllUI();

        _nendADchoice.SetActive(true);

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_nendADchoice, "Actor", chara);

        _ACTOR_DATA DATA = _Global.Instance._dataACTOR.get(AID);

        Utility.setChildComponentText(_nendADchoice, "Text1", DATA.nendStartText);


        UnityEngine.Events.UnityAction action =
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                // Button2 opens the interstitial with index 0 and goes back to the main buttons;
                // both buttons hide _nendAD so it stays closed.
                AdBanner.openInterstitial(0);
                openMainUI(false);
                _nendAD.SetActive(false);
            };

        UnityEngine.Events.UnityAction action2 =
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                openMainUI(false);
                _nendAD.SetActive(false);
                // Called after openMainUI, so its own reset replaces the main buttons with the end
                // panel.
                openNendAdChoiceEnd();
            };
        Utility.setChildComponentButtonListener(_nendADchoice, "Button1", action2);
        Utility.setChildComponentButtonListener(_nendADchoice, "Button2", action);

    }

    //------------------------------------------------------------------
    public void openNendAdChoiceEnd()
    {
        int AID = _nendAdActorID;

        MySoundPlayer.Instance.playSE("se01");

        resetAllUI();

        _nendADchoiceEnd.SetActive(true);

        // キャラ画像を反映
        Sprite chara = BUF.Instance.Load("chara", "chara_" + AID + "_1");
        Utility.setChildComponentSprite(_nendADchoiceEnd, "Actor", chara);

        _ACTOR_DATA DATA = _Global.Instance._dataACTOR.get(AID);

        Utility.setChildComponentText(_nendADchoiceEnd, "Text1", DATA.nendEndText);

        UnityEngine.Events.UnityAction action =
            delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");

                openMainUI(false);
            };

        // The only button on the end panel returns to the main buttons.
        Utility.setChildComponentButtonListener(_nendADchoiceEnd, "Button", action);

    }

}
