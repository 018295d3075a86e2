/// <summary>
/// The Main script.
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
/// <summary>
/// Drives the five placement slots of the main scene: each frame it counts down the wait timers of
/// slots 1 to 4 against wall-clock seconds, picks a visiting actor when a timer runs out, animates
/// and draws every slot from its PlacementData, and binds each slot's POS button. A click on that
/// button either catches the actor or collects a lost item, and both spawn flower seals from a
/// pool. All slot state is read from _Global placements by index 0 to 4, and slot 0 is drawn from
/// the food category.
/// </summary>
[RequireComponent(typeof(MAINsceneScript))]
public class MainRoot : MonoBehaviour
{
	/// <summary>
	/// The item frames, one POS child a slot.
	/// </summary>
	public GameObject _ITEM_FRAME;
	/// <summary>
	/// The item timers, with a POS icon and a TEXT child a slot.
	/// </summary>
	public GameObject _ITEM_TIMER;
	/// <summary>
	/// The gold timer icon.
	/// </summary>
	public Sprite _GoldTimer;
	/// <summary>
	/// The red timer icon.
	/// </summary>
	public Sprite _RedTimer;
	/// <summary>
	/// The blue timer icon.
	/// </summary>
	public Sprite _BlueTimer;
	/// <summary>
	/// The canvas.
	/// </summary>
	public GameObject _canvas;
	/// <summary>
	/// The pheromone button.
	/// </summary>
	public GameObject _PheromoneButton;
	/// <summary>
	/// The flower seal prefab.
	/// </summary>
	public GameObject _flowerSeal;

	/// <summary>
	/// Pool of flower-seal objects reused by appendSeal. Start fills it to 21 inactive objects, and
	/// appendSeal adds a new one whenever it finds no inactive object, so the pool only grows.
	/// </summary>
	private List<GameObject> _sealPool = new List<GameObject> ();

	/// <summary>
	/// Gets or sets the current food.
	/// </summary>
	/// <value>The current food.</value>
	public string CurrentFood {
	
		get{ return _currentFoodSpriteName;}
		set {
			_currentFoodSpriteName = value;

		}
	}


	/// <summary>
	/// Gets or sets the current item.
	/// </summary>
	/// <value>The current item.</value>
	public string CurrentItem {
	
		get{ return _currentItemSpriteName;}
		set {
			_currentItemSpriteName = value;
		}
	}




	/// <summary>
	/// Searches the object of the game.
	/// </summary>
	/// <returns>The game object.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="name">Name.</param>
	public GameObject searchGameObject (Transform parent, string name)
	{
		// The key joins parent and child names, e.g. parent FRAME and child POS2 give FRAME_POS2.
		// The first lookup is cached, so the per-frame calls do a dictionary hit instead of a
		// hierarchy search.
		string keyName = parent.name + "_" + name;//ダブる心配のないキー。


		GameObject cacheObj = null;
		if (_cacheGameObject.TryGetValue (keyName, out cacheObj)) {
			return cacheObj;
		}

		var obj = parent.FindChild (name).gameObject;
		_cacheGameObject.Add (keyName, obj);

		return obj;
	}





	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		//プール確認
		while (_sealPool.Count <= 20) {
			// The loop runs while the count is 20 or less, so an empty pool ends with 21 inactive
			// seals, each parented to the canvas through FlowerScript.
			GameObject newObj = GameObject.Instantiate (_flowerSeal);
			newObj.SetActive (false);
			newObj.GetComponent<FlowerScript>().setParent(_canvas.transform);
			_sealPool.Add (newObj);
		}


		//リセット確認
		resetPlacement ();
	}



	/// <summary>
	/// Pd Reset.
	/// </summary>
	public void resetPlacement ()
	{

		// Rebinds the click handlers of all five slots so the buttons match the loaded placement
		// state; slots that are not appended end up with no listener.
		for (int i = 0; i <= 4; i++) {
			updatePlacementCallback (i);
		}
	}



	/// <summary>
	/// Callbacks for update.
	/// </summary>
	void Update ()
	{
		// Order matters: updateItemTimer may call appendActor, which sets an actor id that
		// updateItemVisual draws in the same frame, and updatePheromoneButton reads that same
		// state afterwards.
		updateItemTimer ();
		updateActorAnim ();
		updateItemVisual ();
		updatePheromoneButton ();
	}



	//　プロパティキャッシュ用。

	/// <summary>
	/// The name of the _current food sprite.
	/// </summary>
	private string _currentFoodSpriteName = string.Empty;
	/// <summary>
	/// The name of the _current item sprite.
	/// </summary>
	private string _currentItemSpriteName = string.Empty;
	/// <summary>
	/// The _cache game object.
	/// </summary>
	private Dictionary<string,GameObject> _cacheGameObject = new Dictionary<string,GameObject> ();




	/// <summary>
	/// Updates the item timer.
	/// </summary>
	public void updateItemTimer ()
	{
		// Only slots 1 to 4 have wait timers; slot 0, the food slot, is never counted down or
		// given an actor here.
		for (int i = 1; i <= 4; i++) {
			//追加改装
			bool isAppend = false;
			PlacementData PD = _Global.Instance.getPlacement (i);

			if (0 < PD._waitTimer) {


				long now = Utility.currentTimeSeconds ();
				// The countdown uses wall-clock seconds, not frame time. Example: _waitTimer 90,
				// _lastChkTimer 1000 and now 1030 give diff 30, leaving 60.
				long diff = now - PD._lastChkTimer;
				PD._lastChkTimer = now;//すでに処理済になります。

				PD._waitTimer -= diff;
				// True only on the check where the timer crosses zero. After the clamp stores 0,
				// later frames skip this block, so failures in appendActor set the timer to 1 or
				// 0.1 to force another crossing.
				isAppend = PD._waitTimer <= 0;
			}
			//ここでは時間の減算しか行わない。

			//時間補正
			PD._waitTimer = PD._waitTimer <= 0 ? 0 : PD._waitTimer;


			//追加表示の判定
			if (isAppend) {
				appendActor (i);
			}
		}
		for (int n = 1; n <= 4; n++) {
		
			//親オブジェクト
			GameObject parent = searchGameObject (_ITEM_TIMER.transform, "POS" + n);
			Image posImg = parent.GetComponent<Image> ();
			// A slot whose POS or TEXT child lacks its Image or Text component is skipped and
			// keeps whatever it last showed.
			if (null == posImg) {
				continue;
			}

			//テキスト部
			GameObject txtParent = searchGameObject (_ITEM_TIMER.transform, "TEXT" + n);
			Text text1 = txtParent.GetComponent<Text> ();
			if (null == text1) {
				continue;
			}

			PlacementData PD = _Global.Instance.getPlacement (n);
			if (PD._waitTimer <= 0) {

				posImg.enabled = false;
				text1.enabled = false;


			} else {

				posImg.enabled = true;
				text1.enabled = true;

				// Example: _waitTimer 125.4 gives min 2 and sec 5, shown as 02:05.
				int min = (int)(PD._waitTimer / 60);
				int sec = (int)(PD._waitTimer % 60);

				text1.text = string.Format ("{0:D2}:{1:D2}", min, sec);

				// Timer id 2 shows gold, 1 red and 0 blue; any other id leaves the previous sprite
				// in place.
				if (PD._timerId == 2) {
					posImg.sprite = _GoldTimer;
				}
				if (PD._timerId == 1) {
					posImg.sprite = _RedTimer;
				}
				if (PD._timerId == 0) {
					posImg.sprite = _BlueTimer;
				}
				continue;
			}
		}
	}



	/// <summary>
	/// Updates the actor animation.
	/// </summary>
	void updateActorAnim ()
	{
		// Each appended slot advances _anime one frame every 0.15 seconds. _anime is never wrapped
		// here, and updateItemVisual falls back to frame 1 or ends the slot when no sprite exists
		// for the frame.
		for (int i = 0; i <= 4; i++) {
			PlacementData PD = _Global.Instance.getPlacement (i);
			if (!PD.getAppend ()) {
				continue;
			}

			if (0 < PD._animeTimer) {
				PD._animeTimer -= Time.deltaTime;
			} else {
				PD._animeTimer = 0.15f;
				PD._anime++;
			}
		}
	}


	/// <summary>
	/// フェロモンが新キャラを呼べるか？
	/// </summary>
	private void updatePheromoneButton ()
	{
		bool enable = false;

		// Enabled when at least one of slots 1 to 4 holds an item without an actor; slot 0 is not
		// considered.
		for (int i= 1; i<=4; i++) {
			PlacementData PD = _Global.Instance.getPlacement (i);
			if (!PD.getAppend ()) {
				continue;
			}
			if (PD._actorId != 0) {
				continue;
			}

			//一つでも空きがあるならOK
			enable = true;
			break;
		}

		Button button = _PheromoneButton.GetComponent<Button> ();
		button.interactable = enable;
	}



	/// <summary>
	/// Updates the item visual.
	/// </summary>
	void updateItemVisual ()
	{
		for (int i = 0; i <= 4; i++) {
			// Slot 0 uses the food category at 400 by 400, and slots 1 to 4 use the item category
			// at 300 by 300.
			string categoryName = i == 0 ? "food" : "item";//カテゴリ
			int blockSize = i == 0 ? 400 : 300;//ブロックサイズ

			PlacementData PD = _Global.Instance.getPlacement (i);
			// Branches are tested in order: empty slot, item without actor, lost item, caught
			// actor, visiting actor. A set _lostId therefore wins over _catchState.
			if (!PD.getAppend ()) {
				Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, null, false, blockSize, blockSize);
			} else if (PD._actorId == 0) {
			
				//特殊チェック
				Sprite foodSP = null;
				//追加処理
				if (i == 0) {
					GameObject bgObj = GameObject.Find ("background");
					if (null != bgObj) {
						Image bgImg = bgObj.GetComponent<Image> ();
						// With the park_05 background, slot 0 tries a variant made from the text
						// before the first underscore plus _2, e.g. food03_1 becomes food03_2. If
						// that variant is missing, the regular sprite is used.
						if (null != bgImg && bgImg.sprite.name.Equals ("park_05")) {
							string[] pdSPsp = PD._spriteName.Split ('_');
							string newFoodName = pdSPsp [0] + "_2";
							foodSP = _MyCache.Instance.searchTexture (categoryName, newFoodName);
						}
					}
				}
				if (null == foodSP) {
					foodSP = _MyCache.Instance.searchTexture (categoryName, PD._spriteName);
				}

				Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, foodSP, true, blockSize, blockSize);

			} else if (PD._lostId != 0) {

				Sprite lostSP = _MyCache.Instance.searchTexture (categoryName, PD._spriteName);
				Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, lostSP, true, blockSize, blockSize);

			}else if (PD._catchState == 1) {
			
				//捕縛キャラクター表示
				string actorName = "chara_" + PD._actorId + "_" + PD._anime;
				Sprite charaSP = _MyCache.Instance.searchTexture ("chara", actorName);
			
				// A caught actor plays its chara frames once. When the next frame has no sprite,
				// the slot may turn into a lost item by chance; otherwise resetPD empties it.
				if (null != charaSP) {
					Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, charaSP, true, blockSize, blockSize);
				} else {
					//処理できるならします。
					if (!appendLostItem (i)) {
						PD.resetPD ();
					}
				}
			} else {

				//登場キャラクター表示
				//スプライト名からpostfixを外す
				string spriteName = PD._spriteName;
				// The prefix keeps everything up to and including the last underscore. Example:
				// item03_0 with actor 7 at frame 4 looks up item03_7_4; on a miss it tries
				// item03_7_1 and resets _anime to 1, which loops the animation.
				int pos = spriteName.LastIndexOf ("_");
				string prefix = spriteName.Substring (0, pos + 1);

				//post増やして試行
				string itemCharaName = prefix + PD._actorId + "_" + PD._anime;
				Sprite itemCharaSP = _MyCache.Instance.searchTexture (categoryName, itemCharaName);
				if (null != itemCharaSP) {
					Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, itemCharaSP, true, blockSize, blockSize);
				} else {
					//再取得を試みる
					string reName = prefix + PD._actorId + "_1";
					Sprite reSP = _MyCache.Instance.searchTexture (categoryName, reName);
					if (null != reSP) {
						PD._anime = 1;
						Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, reSP, true, blockSize, blockSize);
					} else {
						//黒光りとおじゃまはitemではなくchara検索する。
						if (PD._actorId == 14 || PD._actorId == 18 || PD._actorId == 31) {

							string charaName = "chara_" + PD._actorId + "_" + PD._anime;
							Sprite charaSP = _MyCache.Instance.searchTexture ("chara", charaName);
							if (null != charaSP) {
								Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, charaSP, true, blockSize, blockSize);
							} else {
								//再取得を試みる
								string reCharaName = "chara_" + PD._actorId + "_1";
								Sprite reCharaSP = _MyCache.Instance.searchTexture ("chara", reCharaName);
								if (null != reCharaSP) {
									PD._anime = 1;
									Utility.setChildComponentSpriteRange (_ITEM_FRAME, "POS" + i, reCharaSP, true, blockSize, blockSize);
								}
							
							}

						}
					}
				}
			}
		}
	}



	/// <summary>
	/// Appendの確率で行方不明になったキャラクターを表示させます。
	/// </summary>
	/// <returns><c>true</c> if this instance append lost item the specified pos id; otherwise, <c>false</c>.</returns>
	/// <param name="pos">Position.</param>
	bool appendLostItem (int pos)
	{
		PlacementData PD = _Global.Instance.getPlacement (pos);

		// The chance rises 1 percent per 5 arrivals of this actor and is capped at 10 percent.
		// Example: count 23 gives 4, so 0.04; a count of 50 or more gives 0.1.
		int count = _Global.Instance.getACTORcomeCount (PD._actorId.ToString());
		int res = count / 5;
		float probability = res * 0.01f;
		probability = 0.1f < probability ? 0.1f : probability;

		if (Random.value < probability) {

		} else {
			return false;
		}


		//スプライト確認
		int actorID = PD._actorId;
		// The actor id is padded to two digits, e.g. actor 7 gives item_lost_07.
		string actorName = string.Format ("item_lost_{0:D2}", actorID);
		Debug.Log ("name:" + actorName);

		Sprite sp = BUF.Instance.Load ("item", actorName);
		if (null != sp) {
			// The slot keeps its actor id and stores the lost id plus the loaded sprite name for
			// updateItemVisual. It is then rebound, so the next click collects the lost item.
			PD._lostId = actorID;
			PD._spriteName = sp.name;

			updatePlacementCallback (pos);

			Debug.Log (PD._spriteName);
			return true;
		}
		return false;

	}




	/// <summary>
	/// Appends the actor.
	/// </summary>
	/// <param name="pos">Position.</param>
	void appendActor (int pos)
	{
		PlacementData PD = _Global.Instance.getPlacement (pos);

		//アイテムのIDをもとめる
		int itemID = 0;
		{
			// The item id comes from the digits before the last underscore. Example: item03_0
			// keeps item03_, strips the non-digits to 03 and parses 3.
			Regex rep = new Regex ("[^0-9]");
			int barPos = PD._spriteName.LastIndexOf ("_");
			string parsePart = PD._spriteName.Substring (0, barPos + 1);

			string onlyNumberStr = rep.Replace (parsePart, string.Empty);
			int.TryParse (onlyNumberStr, out itemID);
		}

		//エラー処理
		if (itemID == 0) {
			// With a one-second timer, updateItemTimer crosses zero again on a later second and
			// retries.
			PD._waitTimer = 1;
			Debug.Log ("error:appendActor:id");
			return;
		}


		Dictionary<string,float> targetList = null;
		_ITEM_DATA itemData = _Global.Instance._dataITEM.get (itemID);
		{
			int timerId = PD._timerId;
			// The timer id selects the weight table: 0 blue, 1 red, 2 gold. Any other id leaves it
			// null.
			targetList = timerId == 0 ? itemData._blue : targetList;
			targetList = timerId == 1 ? itemData._red : targetList;
			targetList = timerId == 2 ? itemData._gold : targetList;		
		}
		//エラー処理
		if (null == targetList) {
			PD._waitTimer = 1;
			Debug.Log ("error:appendActor:Lists");
			return;
		}


		//返却用変数
		int actorCatchID = 0;
		int safetyPt = 10;
		// The pre-decrement allows at most 9 attempts, as safetyPt goes from 9 down to 1.
		while (0 < --safetyPt) {
		
			// Draws 0 to 99 and subtracts each whole-number weight in turn. The entry that brings
			// the dice below 0 is chosen. If the weights add up to no more than the dice, this
			// draw picks nothing.
			int dice = (int)(Random.value * 100) % 100;
			// Example: weights A 30 then B 50 with dice 40 leave 10 after A and -40 after B, so B
			// is chosen.
			foreach (KeyValuePair<string,float> kv in targetList) {
				dice -= (int)kv.Value;
				if (0 <= dice) {
					continue;
				}

				{
					//おじゃまチェック
					string catchName = kv.Key;
					if (catchName.IndexOf ("おじゃま") != -1) {
						//おじゃま３タイプ分類。
						int subDice = (int)(Random.value * 100) % 100;
						if (subDice < 33) {
							actorCatchID = 14;
						} else if (subDice < 66) {
							actorCatchID = 18;
						} else {
							actorCatchID = 31;
						}
					} else {
						_ACTOR_DATA actorData = _Global.Instance._dataACTOR.getWithName (catchName);
						actorCatchID = actorData.ID;
					}
				}

				//キャラIDが決まったら確認させて、スプライトが無い場合はキャラIDを０に戻す。
				break;
			}

			//０以外の場合は他の配置で登場していないかを確認。
			if (actorCatchID != 0) {
			
				// An actor already present in any of slots 0 to 4 is rejected, and the attempt is
				// retried.
				for (int i = 0; i <= 4; i++) {
					PlacementData cPD = _Global.Instance.getPlacement (i);
					if (actorCatchID == cPD._actorId) {
						actorCatchID = 0;
						break;
					}
				}
			}

			if (actorCatchID != 0) {
				//登場キャラ以外を採用
				string spriteName = string.Empty;
				Sprite sprite = null;

				// The candidate needs a first animation frame, e.g. item 3 with actor 7 needs
				// item03_7_1. Actors 14, 18 and 31 may use chara_<id>_1 instead.
				spriteName = string.Format ("item{0:D2}_", itemID) + actorCatchID + "_1";
				sprite = _MyCache.Instance.searchTexture ("item", spriteName);

				if (null == sprite) {
					if (actorCatchID == 14 || actorCatchID == 18 || actorCatchID == 31) {
						
						spriteName = "chara_" + actorCatchID + "_1";
						sprite = _MyCache.Instance.searchTexture ("chara", spriteName);
					}
				}

				if (null == sprite) {
					actorCatchID = 0;
				}
			}

			if (actorCatchID != 0) {
				break;
			}

		}


		//失敗
		if (actorCatchID == 0) {
			// After all attempts fail, 0.1 seconds remain, so the countdown reaches zero on the
			// next whole-second tick and draws again.
			PD._waitTimer = 0.1f;
			return;
		}

		// Stores the actor and restarts its animation at frame 1. The arrival count raised below
		// also raises the later lost and MORE chances.
		PD._actorId = actorCatchID;
		PD._animeTimer = 0;
		PD._anime = 1;

		//カウント上昇
		_Global.Instance.addACTORcomeCount (PD._actorId.ToString());

		updatePlacementCallback (pos);
	}



	/// <summary>
	/// Updates the placement callback.
	/// </summary>
	/// <param name="pos">Position.</param>
	void updatePlacementCallback (int pos)
	{
		PlacementData PD = _Global.Instance.getPlacement (pos);

		GameObject parent = searchGameObject (_ITEM_FRAME.transform, "POS" + pos);
		Button button = parent.GetComponent<Button> ();
		// Clearing first leaves at most one listener. Each handler also removes the listeners when
		// clicked, so a slot answers one click until it is rebound.
		button.onClick.RemoveAllListeners ();

		if (!PD.getAppend ()) {
			return;
		}

		if (PD._lostId != 0) {
			button.onClick.AddListener (delegate() {
				//チェックからやり直す
				PlacementData P = _Global.Instance.getPlacement (pos);
				if (!P.getAppend () || 0 == P._lostId) {
					return;
				}
				button.onClick.RemoveAllListeners ();
			
				string lid = P._lostId.ToString();
				_Global.Instance.setLOSThave(lid);
				_Global.Instance.addLOSTCount(lid);
				// Collecting spawns petals for twice the actor's seal count at the slot, then
				// empties the slot.
				int appendCount = getAppendSealCount (P);
				oreiSeal (pos, appendCount * 2);
				P.resetPD();
				MySoundPlayer.Instance.playSE("se08");
				return;
			});


		}else
		if(PD._actorId != 0){
			button.onClick.AddListener (delegate() {
				//チェックからやり直す
				PlacementData P = _Global.Instance.getPlacement (pos);
				if (!P.getAppend ()) {
					return;
				}
				button.onClick.RemoveAllListeners ();

				//捕獲状態をON
				_Global.Instance.setACTORhave(P._actorId.ToString());

				//悔しいMOREダイアログの確率を求める
				int count = _Global.Instance.getACTORcomeCount (P._actorId.ToString());
				int res = count / 5;
				float probability = res * 0.02f;
				probability = 0.2f < probability ? 0.2f : probability;

				if (Random.value < probability) {
					MAINsceneScript mainScene = GetComponent<MAINsceneScript> ();
					mainScene.openMORE (pos);
					return;
				}

				// Clearing _lostId and setting _catchState to 1 makes updateItemVisual draw chara
				// frames starting at frame 1.
				P._lostId = 0;
				P._catchState = 1;
				P._animeTimer = 0;
				P._anime = 1;

				int appendCount = getAppendSealCount (P);
				if (0 < appendCount) {

					//エフェクトで良い感じにヒラヒラさせるぞ
					GameObject posObj = searchGameObject (_ITEM_FRAME.transform, "POS" + pos);


					appendSeal (posObj.transform.position, appendCount);

				}else{
					int addSealCount = _Global.Instance.getAddSEAL ();
					_Global.Instance.setAddSEAL (addSealCount + appendCount);
				}

				MySoundPlayer.Instance.playSE("se08");
				return;
			});
			return;
		}

	}






	#region 花びら


	/// <summary>
	/// 花びらを位置から生成する。
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="count">Count.</param>
	void appendSeal (Vector3 position, int count)
	{
		float invokeTime = 0;

		// Petals are spread over a circle by remaining count over count + 1. Each object stands
		// for 10 seals while 10 or more remain, otherwise 1. Example: count 23 spawns objects for
		// 10, 10, 1, 1, 1 at 345, 195, 45, 30 and 15 degrees.
		int total = count + 1;
		int j = 0;

		while (0 < count) {

			GameObject flower = null;
			// The search starts at j, the index of the last active object passed over, so later
			// petals in one call skip the front of the pool.
			for (int i = j; i < _sealPool.Count; i++) {
				GameObject tmpObj = _sealPool [i];
				if (!tmpObj.activeSelf) {
					flower = tmpObj;
					break;
				}
				j = i;
			}

			if (null == flower) {
			
				GameObject addObj = GameObject.Instantiate (_flowerSeal);
				addObj.SetActive (false);
				_sealPool.Add (addObj);

				flower = addObj;
			}

			float angle = (360f * count) / total;
			angle = angle * Mathf.PI / 180.0f;
			int subPoint = 10 <= count ? 10 : 1;
			count -= subPoint;

			flower.GetComponent<FlowerScript>().setParent(_canvas.transform);
			flower.GetComponent<FlowerScript>().init(position,angle,invokeTime,subPoint);

			// Each petal starts 0.02 seconds after the previous one.
			invokeTime += 0.02f;
			
		}

	}

	/// <summary>
	///  place番号、花びら数で花びらを表示する
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="count">Count.</param>
	public void oreiSeal (int pos, int count)
	{
		GameObject posObj = searchGameObject (_ITEM_FRAME.transform, "POS" + pos);
		appendSeal (posObj.transform.position, count);
	}




	/// <summary>
	/// Gets the append seal count. PDの値に対して算出されるポイント
	/// </summary>
	/// <param name="PD">P.</param>
	public int getAppendSealCount (PlacementData PD)
	{
		int appendCount = 0;
		// Sprite item01_0 always yields 5 seals; any other sprite uses the seal text from the
		// actor's data.
		if (PD._spriteName.Equals ("item01_0")) {
			appendCount = 5;//ミニゲーム
		} else {
			//プラスするポイントを求める。
			_ACTOR_DATA actorData = _Global.Instance._dataACTOR.get (PD._actorId);
			string seal = actorData.seal;
			// The seal text is either an integer or a range a~b. Example: 3~6 gives
			// Random.Range(3, 6), which is 3, 4 or 5 because the integer maximum is exclusive. A
			// range whose end is not above its start yields the start.
			if (!int.TryParse (seal, out appendCount)) {
				//文言内にレンジがついちゃってます。
				int maxSeal = 0;
				int begPos = seal.IndexOf ("~");
				string begStr = seal.Substring (0, begPos);
				string endStr = seal.Substring (begPos + 1);
				int.TryParse (begStr, out appendCount);
				int.TryParse (endStr, out maxSeal);
				int sub = maxSeal - appendCount;
				if (0 < sub) {
					appendCount = Random.Range (appendCount, maxSeal);
				}
			}
		}

		return appendCount;
	}


	#endregion

}
