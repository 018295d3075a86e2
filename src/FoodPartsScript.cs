/*
 * Fills one shop cell for a food or park sprite. It takes the id from the sprite name, looks up
 * the name and price in _Global's data tables, and shows them. Free items are marked as owned
 * first. Button0 then either opens the purchase dialog on FOODsceneScript or, for an owned item
 * that is not placed, calls gotoSetting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class FoodPartsScript : MonoBehaviour {
	public FoodPartsScript () {}
	public void init (Transform parent, Sprite sprite, int index) {
		Transform	trans	= transform;
		trans.SetParent(parent);
		trans.localPosition	= Vector3.zero;
		trans.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		if (null == sprite) {
			return;
		}
		int		id		= 0;
		string	name	= string.Empty;
		int		price	= 0;
		// For food, only the digits before the first underscore count, so "food12_a" gives 12. For
		// park, every digit in the name is kept, so "park_01" gives 1. A failed parse leaves id at
		// 0.
		bool	isFood	= sprite.name.StartsWith("food");
		if (isFood) {
			Regex	regex	= new Regex("[^0-9]");
			int	iFirst	= sprite.name.IndexOf("_");
			string	strNum	= sprite.name.Substring(0, iFirst);
			strNum	= regex.Replace(strNum, string.Empty);
			int.TryParse(strNum, out id);
			_FOOD_DATA	data	= _Global.Instance._dataFOOD.get(id);
			name	= data.name;
			price	= data._price;
		} else {
			Regex	regex	= new Regex("[^0-9]");
			string	strNum	= regex.Replace(sprite.name, string.Empty);
			int.TryParse(strNum, out id);
			_PARK_DATA	data	= _Global.Instance._dataPARK.get(id);
			name	= data.name;
			price	= data._price;
		}
		Text	childName	= Utility.getChildComponent<Text>(trans.gameObject, "Name");
		Image	childVisual	= Utility.getChildComponent<Image>(trans.gameObject, "Flower");
		Text	childValue	= Utility.getChildComponent<Text>(trans.gameObject, "FlowerVal");
		GameObject	button0			= trans.FindChild("Button0").gameObject;
		GameObject	button1			= trans.FindChild("Button1").gameObject;
		GameObject	button2			= trans.FindChild("Button2").gameObject;
		Utility.setChildComponentSpriteRange(trans.gameObject, "Image", sprite, true, 230, 140);
		childName.text	= name;
		childValue.text	= price.ToString();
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
			// A value of -1 means the item is not placed. For park, the current background (or
			// "park_01" when none is set) counts as placed and gets 999.
			int		pos	= -1;
			if (sprite.name.StartsWith("park")) {
				string	strName	= _Global.Instance.getBackgroundName();
				strName	= strName.Equals(string.Empty) ? "park_01":strName;
				if (strName.Equals(sprite.name)) {
					pos	= 999;
				}
			} else {
				pos	= _Global.Instance.getPlacementAnyPos(sprite.name);
			}
			// An unplaced owned item shows button2 and goes to setting when clicked. A placed item
			// shows button1, and button0 gets no listener.
			if (pos < 0) {
				button1.SetActive(false);
				button2.SetActive(true);
				buttonGo.onClick.AddListener(delegate(){
					GameObject		root	= GameObject.Find("root");
					FOODsceneScript	script	= root.GetComponent<FOODsceneScript>();
					script.gotoSetting(sprite.name);
				});
			} else {
				button1.SetActive(true);
				button2.SetActive(false);
			}
		} else {
			childVisual.enabled	= true;
			childValue.enabled	= true;
			button1.SetActive(false);
			button2.SetActive(false);
			// The closure captures this cell's name, price and sprite for the dialog.
			buttonGo.onClick.AddListener(delegate(){
				// ダイアログ表示
				GameObject		root	= GameObject.Find("root");
				FOODsceneScript	script	= root.GetComponent<FOODsceneScript>();
				script.openDialog(name, price, sprite);
			});
		}
	}
}
