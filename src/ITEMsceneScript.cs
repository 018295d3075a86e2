/*
 * Runs the item shop scene. Start shows a banner, initialises the common menu, and builds a grid
 * of ItemPartsScript cells, padded with dummies to full columns. It then works out page and scroll
 * widths and restores the scroll position saved in _Global._ItemPage; OnDestroy stores it back.
 * While the mouse is not held, LateUpdate snaps the scroll toward the nearest page. Buying goes
 * through openDialog, which fills the dialog, and buyItem, which checks seals, charges, marks
 * ownership and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ITEMsceneScript : MonoBehaviour {
	public	GameObject	_UIparent;
	public	GameObject	_SVcontent;
	public	GameObject	_parts;
	public	GameObject	_dummy;
	public	GameObject	_dialog;
	public	GameObject	_conf;
	private	float		_fullWidth;
	private	float		_pageWidth;
	private void Start () {
		// 広告表示
		AdBanner.openBanner(1);
		// メニューシーン初期化
		CommonMenuScript.Instance.menuInit(this, _UIparent.transform, delegate() {
		}, delegate() {
		});
		// リスト作成
		resetList();
		// ページ幅
		float	childWidth	= _SVcontent.GetComponent<GridLayoutGroup>().cellSize.x;
		childWidth	+= _SVcontent.GetComponent<GridLayoutGroup>().spacing.x;
		// One page spans two columns, so with eight items per screen each column holds four cells.
		_pageWidth	= childWidth * 2.0f;	// 一画面に表示できる品物は8つ
		// 全体幅
		int		childLength	= _SVcontent.transform.childCount;
		// Example: 16 cells make 4 columns, two pages, giving (16/4 - 2) * childWidth = 1 page of scroll;
		// this relies on resetList padding the count to a multiple of four.
		_fullWidth	= Mathf.Max(0.0f, ((childLength / 4) - 2) * childWidth);
		// スクロールバーのポジションを合わせる
		Transform	viewPort	= _SVcontent.transform.parent;
		Transform	scrollView	= viewPort.transform.parent;
		ScrollRect	scrollRect	= scrollView.GetComponent<ScrollRect>();
		// A normalized position restores the same relative spot even if the content width differs.
		scrollRect.horizontalNormalizedPosition	= _Global.Instance._ItemPage;
	}
	void OnDisable () {
		// 広告を消す
		AdBanner.closeBanner(1);
	}
	void OnDestroy () {
		Transform	viewPort	= _SVcontent.transform.parent;
		Transform	scrollView	= viewPort.transform.parent;
		ScrollRect	scrollRect	= scrollView.GetComponent<ScrollRect>();
		_Global.Instance._ItemPage	= scrollRect.horizontalNormalizedPosition;
	}
	private void resetList () {
		// チェック表示を変えたいので、一度アクティブなものを全て無効化
		Utility.removeAllChildren(_SVcontent.transform);
		// リスト作成
		int	k	= 0;
		var data = BUF.Instance.LoadAll("item");
		foreach (var i in data) {
			// Only sprites whose key ends in "_0" become list entries.
			if (!i.Key.EndsWith("_0")) {
				continue;
			}
			ItemPartsScript	itemParts	= Instantiate(_parts).GetComponent<ItemPartsScript>();
			itemParts.init(_SVcontent.transform, i.Value, k);
			k++;
		}
		// 列を揃える
		while (k % 4 != 0) {
			GameObject	child	= GameObject.Instantiate(_dummy);
			child.transform.SetParent(_SVcontent.transform);
			child.transform.localPosition	= Vector3.zero;
			child.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			k++;
		}
	}
	void Update () {
		updatePage();
	}
	void LateUpdate () {
		// 固まる処理
		if (Input.GetMouseButton(0) == false) {
			float	speed	= 0.5f;
			Transform	viewPort	= _SVcontent.transform.parent;
			Transform	scrollView	= viewPort.transform.parent;
			ScrollRect	scrollRect	= scrollView.GetComponent<ScrollRect>();
			float		current	= scrollRect.horizontalNormalizedPosition * _fullWidth;
			// This rounds to the nearest page boundary. With a page of 400, a full width of 800
			// and current at 250, the target is 400 and current moves half the gap, to 325.
			float		target	= (int)((current + _pageWidth * 0.5f) / _pageWidth) * _pageWidth;
			target	= _fullWidth < target ? _fullWidth:target;
			current	+= (target - current) * speed;
			// A list of one page or less has no full width to divide by and stays at zero.
			scrollRect.horizontalNormalizedPosition	= 0.0f < _fullWidth ? current / _fullWidth : 0.0f;
		}
	}
	//------------------------------------------------------
	public void openMenu () {
		CommonMenuScript.Instance.openMenu();
	}
	public void gotoMAINscene () {
		MySoundPlayer.Instance.playSE("se01");
		PotalScript.changeScene("MAINscene");
	}
	public void L () {
		MySoundPlayer.Instance.playSE("se01");
		Vector3	position	= _SVcontent.transform.localPosition;
		// Moves the content one page to the right and stops at the left edge, 0. R mirrors this
		// and stops at -_fullWidth.
		position.x	+= _pageWidth;
		if (0.0f <= position.x) {
			position.x	= 0.0f;
		}
		_SVcontent.transform.localPosition = position;
	}
	public void R () {
		MySoundPlayer.Instance.playSE("se01");
		Vector3	position	= _SVcontent.transform.localPosition;
		position.x	-= _pageWidth;
		if (position.x <= -_fullWidth) {
			position.x	= -_fullWidth;
		}
		_SVcontent.transform.localPosition = position;
	}
	public void openDialog (string title, int price, Sprite visualSprite, Sprite sprite) {
		MySoundPlayer.Instance.playSE("se01");
		// If filling any part of the dialog throws, both the dialog and the confirmation stay
		// hidden.
		try {
			// タイトル
			Utility.setChildComponentText(_dialog, "Title", title);
			// 値段
			Utility.setChildComponentText(_dialog, "FlowerVal", price.ToString());
			// ビジュアル
			Utility.setChildComponentSpriteRange(_dialog, "Visual", visualSprite, true, 220, 220);
			Utility.setChildComponentSpriteRange(_dialog, "Item", sprite, true, 220, 220);
			// 表示
			_dialog.SetActive(true);
			_conf.SetActive(false);
		} catch (System.Exception) {
			_dialog.SetActive(false);
			_conf.SetActive(false);
		}
	}
	public void closeDialog () {
		MySoundPlayer.Instance.playSE("se01");
		_dialog.SetActive(false);
		_conf.SetActive(false);
	}
	public void buyItem () {
		// ダイアログを閉じる
		_dialog.SetActive(false);
		_conf.SetActive(true);
		_dialog.SetActive(false);
		// 値段
		string	strPrice	= Utility.getChildComponent<Text>(_dialog, "FlowerVal").text;
		int		val	= 0;
		if (!int.TryParse(strPrice, out val)) {
			Utility.setChildComponentText(_conf, "Text", "エラー");
			_conf.SetActive(true);
			return;
		}
		// 所持シール数
		int		curVal	= _Global.Instance.getSEAL();
		int		addVal	= _Global.Instance.getAddSEAL();
		if (curVal + addVal < val) {
			Utility.setChildComponentText(_conf, "Text", "シールの数が足りません…");
			_conf.SetActive(true);
			return;
		}
		// 獲得したお花を追加
		_Global.Instance.setAddSEAL(addVal - val);
		// 品物保存
		string	itemName	= Utility.getChildComponent<Image>(_dialog, "Item").sprite.name;
		_Global.Instance.setITEMhave(itemName);
		// 結果表示
		string	name	= Utility.getChildComponent<Text>(_dialog, "Title").text;
		Utility.setChildComponentText(_conf, "Text", name + "を購入しました！");
		_conf.SetActive(true);
		// SE
		MySoundPlayer.Instance.playSE("se03");
		// リスト更新
		resetList();
	}
	public void closeConf () {
		_dialog.SetActive(false);
		_conf.SetActive(false);
	}
	public void gotoSetting (string name) {
		MySoundPlayer.Instance.playSE("se01");
		// 設定対象保存
		_Global.Instance.setCurrentSettingItem(name);
		// メインシーンに遷移
		PotalScript.changeScene("MAINscene");
	}
	public void updatePage () {
		float	contentWidth	= _SVcontent.GetComponent<RectTransform>().sizeDelta.x;
		float	pos	= -_SVcontent.transform.localPosition.x;
		GameObject	pageVal	=  GameObject.Find("PageVal");
		// The current page is the rounded scroll offset plus one, so offset 0 shows page 1. The
		// total is based on the content's sizeDelta width.
		pageVal.GetComponent<Text>().text	= string.Format("{0}/{1}", (int)((pos + _pageWidth * 0.5f) / _pageWidth + 1), (int)((contentWidth + _pageWidth * 0.5f) / _pageWidth + 1));
	}
}
