/*
 * Fills one item shop cell. It takes the id from the sprite name, looks up the name and price in
 * _Global._dataITEM, loads the matching large visual, and marks free items as owned. Button0 then
 * either opens ITEMsceneScript's purchase dialog with both sprites or, for an owned item that is
 * not placed, calls gotoSetting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class ItemPartsScript : MonoBehaviour {
	public ItemPartsScript () {}
	public void init (Transform parent, Sprite sprite, int index) {
		Transform	trans	= transform;
		trans.SetParent(parent);
		trans.localPosition	= Vector3.zero;
		trans.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		if (null == sprite) {
			return;
		}
		int	id	= 0;
		Regex	regex	= new Regex("[^0-9]");
		// Only the digits before the first underscore form the id, so "item03_0" gives 3. A failed
		// parse leaves it at 0.
		int	iFirst	= sprite.name.IndexOf("_");
		string	strNum	= sprite.name.Substring(0, iFirst);
		strNum	= regex.Replace(strNum, string.Empty);
		int.TryParse(strNum, out id);
		_ITEM_DATA	data	= _Global.Instance._dataITEM.get(id);
		string	name	= data.name;
		int		price	= data._price;
		Text	childName	= Utility.getChildComponent<Text>(trans.gameObject, "Name");
		Image	childVisual	= Utility.getChildComponent<Image>(trans.gameObject, "Flower");
		Text	childValue	= Utility.getChildComponent<Text>(trans.gameObject, "FlowerVal");
		GameObject	button0			= trans.FindChild("Button0").gameObject;
		GameObject	button1			= trans.FindChild("Button1").gameObject;
		GameObject	button2			= trans.FindChild("Button2").gameObject;
		Utility.setChildComponentSpriteRange(trans.gameObject, "Image", sprite, true, 230, 140);
		childName.text	= name;
		childValue.text	= price.ToString();
		// ビジュアル用画像をセット
		string	visSpriteName	= string.Format("item_big_{0:D2}", id);
		Sprite	visualSprite	= BUF.Instance.Load("item", visSpriteName);
		Utility.setChildComponentSpriteRange(trans.gameObject, "Visual", visualSprite, true, 230, 140);
		if (price == 0) {
			_Global.Instance.setITEMhave(sprite.name);
		}
		// 購入、設置ボタン
		Button	buttonGo	= button0.GetComponent<Button>();
		// Clearing listeners keeps handlers from stacking when a cell is initialised again.
		buttonGo.onClick.RemoveAllListeners();
		// すでに所持していたら…
		if (_Global.Instance.getITEMhave(sprite.name)) {
			childVisual.enabled	= false;
			childValue.enabled	= false;
			// A negative position means the owned item is not placed anywhere. The cell then shows
			// button2, and clicking it switches to setting.
			int	pos	= _Global.Instance.getPlacementAnyPos(sprite.name);
			if (pos < 0) {
				button1.SetActive(false);
				button2.SetActive(true);
				buttonGo.onClick.AddListener(delegate(){
					// メインシーンに遷移
					GameObject		root	= GameObject.Find("root");
					ITEMsceneScript	script	= root.GetComponent<ITEMsceneScript>();
					script.gotoSetting(sprite.name);
				});
			} else {
				// A placed item shows button1, and button0 gets no listener.
				button1.SetActive(true);
				button2.SetActive(false);
			}
		} else {
			childVisual.enabled	= true;
			childValue.enabled	= true;
			button1.SetActive(false);
			button2.SetActive(false);
			// The closure captures this cell's name, price and both sprites, so the dialog shows
			// what this cell displayed.
			buttonGo.onClick.AddListener(delegate(){
				// ダイアログ表示
				GameObject		root	= GameObject.Find("root");
				ITEMsceneScript	script	= root.GetComponent<ITEMsceneScript>();
				script.openDialog(name, price, visualSprite, sprite);
			});
		}
	}
}
