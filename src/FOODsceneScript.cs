/*
 * Drives the shop scene, which lists park and food sprites in a horizontally paged scroll view
 * with four cells per page. Start wires the shared menu with empty callbacks, builds the list,
 * derives page sizes from the grid layout and restores the scroll position kept in _Global, which
 * OnDestroy writes back. While the mouse is up, LateUpdate eases the view toward the nearest page.
 * Buying reads the price and the item back from the open dialog, charges seals through _Global and
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FOODsceneScript : MonoBehaviour
{
	public GameObject _UIparent;

	public GameObject _SVcontent;
	public GameObject _parts;
	public GameObject _dummy;

	public GameObject _dialog;
	public GameObject _conf;

	private float _fullWidth;
	private float _pageWidth;


	void Start()
	{
		AdBanner.openBanner(1);
		CommonMenuScript.Instance.menuInit (this, _UIparent.transform, () => {
		}, () => {
		});
		resetList ();

		// One page spans two grid columns of cell plus spacing, and _fullWidth is the scroll range
		// beyond the first page; a cell of 200 and spacing of 20 with 12 cells give a page of 440
		// and a range of (3 - 1) * 440 = 880.
		float size = _SVcontent.GetComponent<UnityEngine.UI.GridLayoutGroup> ().cellSize.x;
		size = size + _SVcontent.GetComponent<UnityEngine.UI.GridLayoutGroup> ().spacing.x;
		_pageWidth = size * 2;
		int childCnt = _SVcontent.transform.childCount;
		_fullWidth = ((childCnt / 4) - 1) * _pageWidth;
		Transform viewPort = _SVcontent.transform.parent;
		Transform scrollView = viewPort.transform.parent;
		UnityEngine.UI.ScrollRect scrollRect = scrollView.GetComponent<UnityEngine.UI.ScrollRect> ();
		scrollRect.horizontalNormalizedPosition = _Global.Instance._FoodPage;
	}

	void OnDisable()
	{
		AdBanner.closeBanner(1);
	}

	void OnDestroy()
	{
		Transform viewPort = _SVcontent.transform.parent;
		Transform scrollView = viewPort.transform.parent;
		UnityEngine.UI.ScrollRect scrollRect = scrollView.GetComponent<UnityEngine.UI.ScrollRect> ();
		_Global.Instance._FoodPage = scrollRect.horizontalNormalizedPosition;
	}

	
	void resetList()
	{
		Utility.removeAllChildren (_SVcontent.transform);

		int cnt = 0;
		int outID = 0;

		// こだわり
		Dictionary<string, Sprite> parks = BUF.Instance.LoadAll ("park");
		// Every park sprite gets a cell, numbered from 0 by outID.
		foreach(KeyValuePair<string, Sprite> entry in parks) {

			GameObject obj = Instantiate(_parts);
			FoodPartsScript parts = obj.GetComponent<FoodPartsScript>();
			parts.init(_SVcontent.transform, entry.Value, outID);
			outID ++;
			cnt ++;

		}

		// Numbering restarts for foods, so the index passed to init counts within its category,
		// not across all cells.
		outID = 0;

		// 食飼
		Dictionary<string, Sprite> foods = BUF.Instance.LoadAll ("food");
		foreach(KeyValuePair<string, Sprite> entry in foods) {

			// Only food sprites whose key ends in _1 get a cell.
			if (entry.Key.EndsWith ("_1")) {

				GameObject obj = Instantiate(_parts);
				FoodPartsScript parts = obj.GetComponent<FoodPartsScript>();
				parts.init(_SVcontent.transform, entry.Value, outID);
				outID ++;
				cnt ++;

			}

		}

		// 残りをダミーで埋める
		for (int i = cnt; (i % 4) != 0; i++) {
			// Dummies are added until the cell count is a multiple of four: 10 cells get 2 dummies
			// and 8 get none.
			GameObject obj = Instantiate(_dummy);
			

			obj.transform.SetParent(_SVcontent.transform);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		}

	}

	void Update()
	{
		updatePage ();
	}


	void LateUpdate()
	{
		// Snapping waits while the mouse is held so it does not fight a drag. Each frame it rounds
		// to the nearest page, clamps to the range and closes half the gap: with a range of 880, a
		// page of 440 and position 0.4, current is 352, target is 440, the new current is 396, and
		// the position becomes 0.45.
		if (true != Input.GetMouseButton (0)) {
			float speed = 0.5f;
			Transform viewPort = _SVcontent.transform.parent;
			Transform scrollView = viewPort.transform.parent;
			UnityEngine.UI.ScrollRect scrollRect = scrollView.GetComponent<UnityEngine.UI.ScrollRect> ();
			float current = scrollRect.horizontalNormalizedPosition * _fullWidth;
			float target = ((int)((current + (_pageWidth * 0.5f)) / _pageWidth)) * _pageWidth;
			target = (_fullWidth < target) ? _fullWidth : target;
			current += ((target - current) * speed);
			// A _fullWidth of 0, from four or fewer cells, leaves the position at zero.
			scrollRect.horizontalNormalizedPosition = (0f < _fullWidth) ? (current / _fullWidth) : 0f;



		}
	}


	public void openMenu()
	{
		CommonMenuScript.Instance.openMenu ();
	}

	public void gotoMAINscene()
	{
		MySoundPlayer.Instance.playSE("se01");

		PotalScript.changeScene ("MAINscene");
	}

	/// <summary>
	/// Moves the content one page to the right, stopping at 0; R below mirrors this and stops at
	/// -_fullWidth.
	/// </summary>
	public void L()
	{
		MySoundPlayer.Instance.playSE("se01");

		Vector3 pos = _SVcontent.transform.localPosition;
		pos.x += _pageWidth;
		if (0f <= pos.x) {
			pos.x = 0f;
		}
		_SVcontent.transform.localPosition = pos;
	}

	public void R()
	{
		MySoundPlayer.Instance.playSE("se01");

		Vector3 pos = _SVcontent.transform.localPosition;
		pos.x -= _pageWidth;
		if ((-_fullWidth) >= pos.x) {
			pos.x = -_fullWidth;
		}
		_SVcontent.transform.localPosition = pos;
	}

	public void openDialog(string title, int price, Sprite sprite)
	{
		MySoundPlayer.Instance.playSE("se01");

		// Any exception while filling the dialog hides both panels rather than showing a
		// half-filled dialog.
		try
		{
		Utility.setChildComponentText(_dialog, "Title", title);
		Utility.setChildComponentText(_dialog, "FlowerVal", price.ToString());
		Utility.setChildComponentSpriteRange(_dialog, "Item", sprite, true, 220.0f, 220.0f);

		_dialog.SetActive(true);
		_conf.SetActive(false);
		} catch(System.Exception) {
			_dialog.SetActive(false);
			_conf.SetActive(false);

		}
	}

	public void closeDialog()
	{
		MySoundPlayer.Instance.playSE("se01");
		_dialog.SetActive(false);
		_conf.SetActive(false);

	}
	public void buyItem()
	{
		_dialog.SetActive(false);

		// The price is read back from the text openDialog wrote, so text that is not a number
		// shows the error message.
		string valueStr = Utility.getChildComponent <UnityEngine.UI.Text>(_dialog, "FlowerVal").text;
		int value = 0;
		if (!int.TryParse (valueStr, out value)) {

			Utility.setChildComponentText(_conf, "Text", "エラー");
			_conf.SetActive(true);
			return;
		}

		// 所有シール数
		int seal = _Global.Instance.getSEAL ();
		// 獲得シール数
		int addSeal = _Global.Instance.getAddSEAL();

		// 足りない場合、リターン
		if ((seal + addSeal) < value) {
			// Reached when owned plus earned seals fall short; when they suffice, the price is
			// taken from the earned count alone, so owned 10, earned 3 and price 5 leave earned at
			// -2.
			Utility.setChildComponentText(_conf, "Text", "シールの数が足りません…");
			_conf.SetActive(true);
			return;
		}

		// シールを消費
		_Global.Instance.setAddSEAL(addSeal - value);

		// 購入アイテムを入力
		string name = Utility.getChildComponent<UnityEngine.UI.Image> (_dialog,"Item").sprite.name;
		_Global.Instance.setITEMhave(name);

		// 購入メッセージを表示
		string title = Utility.getChildComponent <UnityEngine.UI.Text>(_dialog, "Title").text;
		Utility.setChildComponentText(_conf, "Text", title + "を購入しました！");
		_conf.SetActive(true);
		MySoundPlayer.Instance.playSE("se03");

		// リセットする
		resetList ();
	}

	public void closeConf()
	{
		_dialog.SetActive(false);
		_conf.SetActive(false);

	}

	/// <summary>
	/// Saves the chosen name in _Global, then switches to MAINscene.
	/// </summary>
	public void gotoSetting(string name)
	{
		MySoundPlayer.Instance.playSE("se01");

		// 現在のセッティングアイテムを保存
		_Global.Instance.setCurrentSettingFood (name);
		// シーン遷移
		PotalScript.changeScene ("MAINscene");
	}

	/// <summary>
	/// Shows the current page and the total as "n/m", rounding at half a page, and looks up PageVal
	/// by name every frame; with a page of 440 and an offset of 440, the current page is int(1.5 +
	/// 1) = 2.
	/// </summary>
	public void updatePage()
	{
		float contentWidth = _SVcontent.GetComponent<RectTransform> ().sizeDelta.x;
		float x = -1 * _SVcontent.transform.localPosition.x;
		GameObject pageVal = GameObject.Find ("PageVal");
		pageVal.GetComponent<UnityEngine.UI.Text> ().text = ((int)((x + (_pageWidth * 0.5f)) / _pageWidth + 1f) + "/" + (int)((contentWidth + (_pageWidth * 0.5f)) / _pageWidth + 1f));

	}
}
