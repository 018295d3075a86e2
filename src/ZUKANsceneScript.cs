/*
 * Builds and runs a collection screen that scrolls sideways one page at a time. Start sets up the
 * shared menu and fills the scroll content with two-slot parts, one slot per actor in sort-ID
 * order, then pads the grid with dummies. It then measures one grid column as a page, restores the
 * saved scroll position and shows a completion percentage. Each frame, Update refreshes the page
 * label, and LateUpdate eases the scroll toward the nearest column while the primary mouse button
 * is up. Clicking a slot opens a detail dialog filled from _Global's owned and lost flags, and
 * OnDestroy stores the scroll position back in _Global.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;



public class ZUKANsceneScript : MonoBehaviour
{
	/// <summary>
	/// Parent transform handed to the common menu in Start.
	/// </summary>
	public GameObject _UIparent = null;

	/// <summary>
	/// Grid content; needs a GridLayoutGroup and a RectTransform, and must sit two levels under the
	/// ScrollRect (content, viewport, scroll view), because Start, OnDestroy and LateUpdate walk up
	/// to find it.
	/// </summary>
	public GameObject _SVcontent = null;
	/// <summary>
	/// Prefab with a ZukanPartsScript; each instance shows two actors.
	/// </summary>
	public GameObject _parts = null;
	/// <summary>
	/// Filler prefab added only to pad the grid.
	/// </summary>
	public GameObject _dummy = null;

	/// <summary>
	/// Detail panel; openDialog expects children named Image1, Image2, Image3, Title and Text1 to
	/// Text5.
	/// </summary>
	public GameObject _dialog = null;

    /// <summary>
    /// Distance in content units from the first column's start to the last column's start;
    /// LateUpdate uses it to convert normalized scroll positions.
    /// </summary>
    private float _fullWidth = 0.0f;
    /// <summary>
    /// One column width (cell width plus horizontal spacing); used as the snap step and as the page
    /// size.
    /// </summary>
    private float _pageWidth = 0.0f;


    // Use this for initialization
    void Start()
    {
        // Paired with closeBanner(1) in OnDisable.
        AdBanner.openBanner(1);
        // ※共通メニューの初期化
        CommonMenuScript.Instance.menuInit(
            this,
            _UIparent.transform,
            delegate ()
            {
            },
            delegate ()
            {
            }
        );

        // 子要素を削除
        Utility.removeAllChildren(_SVcontent.transform);

        // リスト作成
        resetList();

        // サイズ計測
        float pitch = _SVcontent.GetComponent<GridLayoutGroup>().cellSize.x;
        // Example: a cell width of 200 and a spacing of 10 give a page width of 210.
        pitch += _SVcontent.GetComponent<GridLayoutGroup>().spacing.x;
        _pageWidth = pitch;

        int childCount = _SVcontent.transform.childCount;
        // Treats every three children as one column; resetList pads the child count to a multiple
        // of three. Example: 9 children make 3 columns, so with a page width of 210 _fullWidth =
        // (3 - 1) * 210 = 420.
        _fullWidth = ((childCount / 3) - 1) * _pageWidth;


        // マイプレファレンスから初期化
        Transform viewPort = _SVcontent.transform.parent;
        Transform scrollView = viewPort.transform.parent;
        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        // Restores the normalized position that OnDestroy stored on the last visit.
        scrollRect.horizontalNormalizedPosition = _Global.Instance._ZukanPage;

        updateComp();
    }

    void OnDisable()
    {
        AdBanner.closeBanner(1);
    }

    void OnDestroy()
    {
        Transform viewPort = _SVcontent.transform.parent;
        Transform scrollView = viewPort.transform.parent;
        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        // _Global survives scene loads, and its SAVE writes _ZukanPage to prefs, so this position
        // lasts beyond the scene.
        _Global.Instance._ZukanPage = scrollRect.horizontalNormalizedPosition;
    }

    /// <summary>
    /// An even index creates a new part and an odd index fills the second slot of the same part.
    /// Example: 7 actors use indices 0 to 6 and make 4 parts; the last part's odd slot is then
    /// hidden (index 8), and the padding loop adds dummies at 8 and 10. That ends at 12 with 6
    /// children.
    /// </summary>
    private void resetList()
    {
        int index = 0;
        GameObject parts = null;

        // The order of this list decides each actor's grid position, and it is the same order that
        // diaLogL and diaLogR step through.
        List<_ACTOR_DATA> list = _Global.Instance._dataACTOR.getSortIdList();

        foreach (_ACTOR_DATA data in list)
        {
            if (0 == (index % 2))
            {
                parts = Instantiate(_parts);
            }

            // 作る
            string spname = string.Format("icon_{0:D2}", data.ID);
            Sprite sprite = BUF.Instance.Load("icon", spname);
            // The same part gets init twice, once for slot 1 (even index) and once for slot 2 (odd
            // index).
            parts.GetComponent<ZukanPartsScript>().init(_SVcontent.transform, sprite, index);


            ++index;
        }

        // An odd count leaves the last part's second slot unfilled; passing a null sprite makes
        // init hide that slot.
        if ((1 == (index % 2)) && (null != parts))
        {
            // ダミーでうめる
            parts.GetComponent<ZukanPartsScript>().init(_SVcontent.transform, null, index);
            ++index;
        }

        // Adds one dummy for every two indices until the index is a multiple of 6, which keeps the
        // child count a multiple of three.
        while (0 != (index % 6))
        {
            if (0 == (index % 2))
            {
                GameObject dummy = Instantiate(_dummy);
                dummy.transform.SetParent(_SVcontent.transform);
                dummy.transform.localPosition = Vector3.zero;
                dummy.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            ++index;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rewrites the page label every frame from the content's current local position.
        updatePage();
    }

    void LateUpdate()
    {
        // Snapping only runs while the button is up, so it doesn't fight a drag in progress.
        if ( ! Input.GetMouseButton(0))
        {
            float speed = 0.5f;

            Transform viewPort = _SVcontent.transform.parent;
            Transform scrollView = viewPort.transform.parent;
            ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
            float pos = scrollRect.horizontalNormalizedPosition * _fullWidth;
            // Rounds to the nearest column start. Example: with a page width of 210, pos 300 gives
            // (300 + 105) / 210 = 1.93, truncated to 1, so cur = 210; pos 320 gives 2.02, so cur =
            // 420.
            float cur = (int)( (pos + _pageWidth * 0.5f) / _pageWidth ) * _pageWidth;
            // Keeps the target at or before the last column.
            cur = (_fullWidth < cur) ? _fullWidth : cur;

            // Covers half the remaining distance each frame, so the gap halves per frame. Example:
            // pos 300 and cur 210 give 255.
            pos = pos + ((cur - pos) * speed);
            scrollRect.horizontalNormalizedPosition = pos / _fullWidth;
        }
    }

	//--------------
	//
	public void openMenu()
	{
		CommonMenuScript.Instance.openMenu();
	}

	//-----
	public void gotoMAINscene()
	{
        MySoundPlayer.Instance.playSE("se01");
        PotalScript.changeScene("MAINscene");
  }

	//-----
	public void gotoALBUMscene()
	{
        MySoundPlayer.Instance.playSE("se01");
        PotalScript.changeScene("ALBUMscene");
  }

	//-----
    public void L()
    {
        // Moves the content right by one page and clamps at 0, the first page; LateUpdate then
        // snaps from the new position.
        MySoundPlayer.Instance.playSE("se01");
        Vector3 pos = _SVcontent.transform.localPosition;
        pos.x += _pageWidth;
        if (0 <= pos.x)
        {
            pos.x  = 0.0f;
        }
        _SVcontent.transform.localPosition = pos;
    }

	//-----
    public void R()
    {
        // Moves the content left by one page and clamps at -_fullWidth, the last column.
        MySoundPlayer.Instance.playSE("se01");
        Vector3 pos = _SVcontent.transform.localPosition;
        pos.x -= _pageWidth;
        if (pos.x <= (-_fullWidth))
        {
            pos.x = - _fullWidth;
        }
        _SVcontent.transform.localPosition = pos;
    }

	//-----
	public void openDialog(int actorId)
	{
        // Storing the ID in _Global lets diaLogL and diaLogR know which actor is open, and SAVE
        // keeps it as _albumIndex.
        MySoundPlayer.Instance.playSE("se01");

		// 調べる
		_Global.Instance.setAlbumIndex(actorId);

		string spname = string.Format("icon_{0:D2}", actorId);
		Sprite sprite = BUF.Instance.Load("icon", spname);
		if (null != sprite)
		{
			// Image1 shows the actor icon fit to 150x150, drawn white when the actor is owned and
			// black otherwise.
			Utility.setChildComponentSpriteRange(_dialog, "Image1", sprite, true, 150, 150);

			Image img = Utility.getChildComponent<Image>(_dialog, "Image1");
			img.color = (_Global.Instance.getACTORhave(actorId.ToString())) ? Color.white : Color.black;
			img.gameObject.SetActive(true);
		}
		else
		{
			// Without an icon sprite, the image is hidden rather than left showing the previous
			// actor's icon.
			Image img = Utility.getChildComponent<Image>(_dialog, "Image1");
			img.gameObject.SetActive(false);
		}

		// Item
		string spnameItem = string.Format("item_lost_{0:D2}", actorId);
		// Image2 shows the actor's lost item, white once that lost item is owned.
		Sprite spriteItem = BUF.Instance.Load("item", spnameItem);
		if (null != spriteItem)
		{
			Utility.setChildComponentSpriteRange(_dialog, "Image2", spriteItem, true, 100, 100);

			Image img = Utility.getChildComponent<Image>(_dialog, "Image2");
			img.color = (_Global.Instance.getLOSThave(actorId.ToString())) ? Color.white : Color.black;
			img.gameObject.SetActive(true);
		}
		else
		{
			Image img = Utility.getChildComponent<Image>(_dialog, "Image2");
			img.gameObject.SetActive(false);
		}

		_ACTOR_DATA data = _Global.Instance._dataACTOR.get(actorId);
		int comeCount = _Global.Instance.getACTORcomeCount(actorId.ToString());
		// Caps the shown count at 9999.
		comeCount = (9999 < comeCount) ? 9999 : comeCount;
		bool have = _Global.Instance.getACTORhave(actorId.ToString());

		// Only owned actors show their real data; otherwise every text field shows "???".
		if (have)
		{
			// 名前
			Utility.setChildComponentText(_dialog, "Title", data.name);

			// 名前リーディング
			Utility.setChildComponentText(_dialog, "Text1", data.ism);

			// あだ名
			string adana = data.zukanText.Replace("_", " ");
			// Underscores in zukanText are shown as spaces.
			Utility.setChildComponentText(_dialog, "Text5", adana);

			// 年齢
			Utility.setChildComponentText(_dialog, "Text2", data.age);

			// 最新ならしるし
			Transform newMark = _dialog.transform.FindChild("Image3");
			// Image3 is hidden for owned actors and shown for unowned ones.
			newMark.gameObject.SetActive(false);

			// 次が来るまで
			Utility.setChildComponentText(_dialog, "Text3", comeCount.ToString());

			bool losthave = _Global.Instance.getLOSThave(actorId.ToString());
			if (losthave)
			{
				// 何をなくしてしまったのか？
				Utility.setChildComponentText(_dialog, "Text4", data.lostName);
			}
			else
			{
				// 不明
				Utility.setChildComponentText(_dialog, "Text4", "???");
			}
		}
		else
		{
			// 不明
			Utility.setChildComponentText(_dialog, "Title", "???");
			Utility.setChildComponentText(_dialog, "Text1", "???");
			Utility.setChildComponentText(_dialog, "Text2", "???");

			// 最新ならしるし
			Transform newMark = _dialog.transform.FindChild("Image3");
			newMark.gameObject.SetActive(true);


			// 次が来るまで
			Utility.setChildComponentText(_dialog, "Text3", comeCount.ToString());

			// 不明
			Utility.setChildComponentText(_dialog, "Text4", "???");

			// あだ名
			Utility.setChildComponentText(_dialog, "Text5", "???");
		}



		// The panel is activated only after all its fields are filled.
		_dialog.SetActive(true);
	}

	//-----
	public void closeDialog()
	{
        MySoundPlayer.Instance.playSE("se01");
        _dialog.SetActive(false);
	}

	//-----
	public void diaLogL()
	{
		// どの子供か
		int actorId = _Global.Instance.getAlbumIndex();

		// 子供のデータ
		_ACTOR_DATA data = _Global.Instance._dataACTOR.get(actorId);

		// Uses the list position sortID - 1, so sortIDs must match list positions starting at 1.
		// Example: sortID 5 steps to sortID 4, which is list[3].
		int nextId = data.sortID - 1;

		List<_ACTOR_DATA> list = _Global.Instance._dataACTOR.getSortIdList();
		int index = nextId - 1;
		// Out-of-range positions do nothing, so there is no wrap at the first or last entry.
		if (0 <= index && index < list.Count)
		{
			_ACTOR_DATA next = list[ index ];
			// Entries with ID 0 block the step, and the dialog stays on the current actor.
			if (0 != next.ID)
			{
				closeDialog();
				openDialog(next.ID);
			}
		}
	}

	//-----
	public void diaLogR()
	{
		// どの子供か
		int actorId = _Global.Instance.getAlbumIndex();

		// 子供のデータ
		_ACTOR_DATA data = _Global.Instance._dataACTOR.get(actorId);

		// The mirror of diaLogL: sortID 5 steps to sortID 6, which is list[5].
		int nextId = data.sortID + 1;

		List<_ACTOR_DATA> list = _Global.Instance._dataACTOR.getSortIdList();
		int index = nextId - 1;
		if (0 <= index && index < list.Count)
		{
			_ACTOR_DATA next = list[ index ];
			if (0 != next.ID)
			{
				closeDialog();
				openDialog(next.ID);
			}
		}
	}

	//-----
    public void updatePage()
    {
        RectTransform rt = _SVcontent.GetComponent<RectTransform>();
        float contentWidth = rt.sizeDelta.x;
        // Content moves left as pages advance, so a negative x becomes a positive scroll distance.
        float pos = - _SVcontent.transform.localPosition.x;
        float cur = pos + (_pageWidth * 0.5f);
        float div = _pageWidth;
        float maxPos = contentWidth + (_pageWidth * 0.5f);
        // Example: with a page width of 210 and x = -300, (300 + 105) / 210 = 1.93, so page 2. A
        // content width of 420 gives (420 + 105) / 210 = 2.5, so maxPage 3.
        int page = (int)(cur / div) + 1;
        int maxPage = (int)(maxPos / div) + 1;

        // Looks up the label by object name on every call.
        GameObject pageVal = GameObject.Find("PageVal");
        pageVal.GetComponent<Text>().text = page + "/" + maxPage;
    }

	//-----
	public void updateComp()
	{
		// Counts every nonzero-ID actor from get(1) to get(size()); each can add two points, one
		// for being owned and one for having its lost item. Example: 10 actors, 6 owned and 3 lost
		// items give 100 * 9 / 20 = 45.
		int all = 0;
		int allHave = 0;
		int allLostSet = 0;
		int allLostHave = 0;

		// ACTOR
		for (int i = 1, max = _Global.Instance._dataACTOR.size(); i <= max; ++i)
		{
			// どの子供か
			_ACTOR_DATA data = _Global.Instance._dataACTOR.get(i);
			if (0 == data.ID) continue;
			++all;

            ++allLostSet;
            allHave += (_Global.Instance.getACTORhave(data.ID.ToString())) ? 1 : 0;
            allLostHave += (_Global.Instance.getLOSThave(data.ID.ToString())) ? 1 : 0;

		}
        // Integer division drops the fraction, so 44.9 shows as 44.
        GameObject.Find("CompVal").GetComponent<Text>().text = "" + ((100 * (allHave + allLostHave)) / (all + allLostSet));
	}
}
