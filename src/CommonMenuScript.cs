/*
 * Runs the shared in-game menu layer, which lives on the object named Global and is adopted by a
 * scene's script through menuInit with that scene's UI parent and two callbacks. menuInit finds
 * the menu, settings, help and quit-confirm panels by name, moves them under the scene, hides
 * their Visual children and rebinds their buttons, so panels appear only through openMenu,
 * openSetting, openHelp and openEnd. Opening settings from the menu snapshots both volumes; the
 * settings close button restores that snapshot, while save keeps the slider changes. Help pages
 * are stepped by a coroutine that runs on the caller, one mouse click per page.
 */
using UnityEngine;
using System.Collections;

public class CommonMenuScript : MonoBehaviour
{
	/// <summary>
	/// Cached after the first successful lookup in Instance; stays null while no Global object
	/// carrying this component exists.
	/// </summary>
	private static CommonMenuScript _instance;

	private GameObject _Menu;
	private GameObject _Setting;
	private GameObject _Help;
	private GameObject _END;
	/// <summary>
	/// Supplied by the current scene in menuInit and invoked by the option, exit and settings
	/// buttons, so menuInit must run before any of those buttons can be clicked.
	/// </summary>
	UnityEngine.Events.UnityAction _resetUI;
	UnityEngine.Events.UnityAction _closeUI;

	/// <summary>
	/// Volume snapshot written by tmpSaveVolume and restored by tmpLoadVolume; both hold 1 until
	/// the first snapshot.
	/// </summary>
	float _stackBgm = 1f;
	float _stackSe = 1f;

	/// <summary>
	/// Looks the component up again on every call until one is found, and returns null rather than
	/// throwing when the Global object or this component is missing.
	/// </summary>
	public static CommonMenuScript Instance {
		get {
			if (null == _instance) {
				GameObject core = GameObject.Find ("Global");
				if (null == core) {
					return null;
				}
				CommonMenuScript com = core.GetComponent<CommonMenuScript> ();
				if (null == com) {
					return null;
				}
				_instance = com;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Shows help pages Image1, Image2 and so on in turn, hiding all pages first and waiting for a
	/// left click before advancing. The loop runs one pass past the child count, so after the last
	/// page is clicked the next lookup fails, every page is hidden and the coroutine ends; with
	/// three pages, Image4 is not found on the fourth pass. A gap in the numbering ends it early
	/// the same way.
	/// </summary>
	IEnumerator helpRunning()
	{
		_Help.SetActive (true);

		// + 1 はclose用
		int cnt = _Help.transform.childCount + 1;

		for (int i = 0; i < cnt; i++) {
			Transform page = _Help.transform.FindChild ("Image" + (i + 1));
			if (null == page) {
				helpAllClose ();
				yield break;
			}
			helpAllClose ();
			page.gameObject.SetActive (true);

			while (true) {
				// Yielding before the check means the click that showed this page cannot also
				// advance it, because a button-down reading lasts only one frame.
				yield return null;
				if (Input.GetMouseButtonDown (0)) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides every direct child of the help panel; the panel itself stays active.
	/// </summary>
	void helpAllClose()
	{
		int cnt = _Help.transform.childCount;
		for (int i = 0; i < cnt; i++) {
			Transform page = _Help.transform.GetChild (i);
			page.gameObject.SetActive (false);
		}
	}


	/// <summary>
	/// Repeat calls rebind without stacking handlers, because each button's listeners are cleared
	/// before new ones are added. The callbacks are stored before the null checks, so they are kept
	/// even when a panel is missing and the method returns early without moving or wiring anything.
	/// </summary>
	public void menuInit(MonoBehaviour caller, Transform parent, UnityEngine.Events.UnityAction resetUI, UnityEngine.Events.UnityAction closeUI)
	{
		_Menu = GameObject.Find ("COMMON_MENU");
		_Setting = GameObject.Find ("COMMON_SETTING_UI");
		_Help = GameObject.Find ("COMMON_HELP");
		_END = GameObject.Find ("COMMON_END");
		_resetUI = resetUI;
		_closeUI = closeUI;

		if (null == _Menu) {
			return;
		}
		if (null == _Setting) {
			return;
		}
		if (null == _Help) {
			return;
		}
		if (null == _END) {
			return;
		}

		// Each panel is moved under the scene's parent, reset to its origin and given unit scale
		// so it lines up with that scene's canvas.
		_Menu.transform.SetParent (parent);
		_Menu.transform.localPosition = Vector3.zero;
		_Menu.transform.localScale = new Vector3 (1f, 1f, 1f);

		_Setting.transform.SetParent (parent);
		_Setting.transform.localPosition = Vector3.zero;
		_Setting.transform.localScale = new Vector3 (1f, 1f, 1f);

		_Help.transform.SetParent (parent);
		_Help.transform.localPosition = Vector3.zero;
		_Help.transform.localScale = new Vector3 (1f, 1f, 1f);

		_END.transform.SetParent (parent);
		_END.transform.localPosition = Vector3.zero;
		_END.transform.localScale = new Vector3 (1f, 1f, 1f);

		// HELP画面の画像を全てOFFにする
		int cnt = _Help.transform.childCount;
		for (int i = 0; i < cnt; i++) {
			Transform page = _Help.transform.GetChild (i);
			if (null != page) {
				page.gameObject.SetActive (false);
			}
		}

		// Only the Visual children are hidden, so the panels stay active while closed; the open
		// methods toggle just these children.
		Transform visualMenu = _Menu.transform.FindChild ("Visual");
		Transform visualSetting = _Setting.transform.FindChild ("Visual");
		Transform visualEnd = _END.transform.FindChild ("Visual");
		visualMenu.gameObject.SetActive (false);
		visualSetting.gameObject.SetActive (false);
		visualEnd.gameObject.SetActive (false);
		
		UnityEngine.UI.Button ButtonFOOD = visualMenu.transform.FindChild ("Button1").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonITEM = visualMenu.transform.FindChild ("Button2").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonZUKAN = visualMenu.transform.FindChild ("Button3").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonOPTION = visualMenu.transform.FindChild ("Button4").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonHELP = visualMenu.transform.FindChild ("Button5").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonEXIT = visualMenu.transform.FindChild ("Button6").GetComponent<UnityEngine.UI.Button> ();
		
		ButtonFOOD.onClick.RemoveAllListeners ();
		ButtonITEM.onClick.RemoveAllListeners ();
		ButtonZUKAN.onClick.RemoveAllListeners ();
		ButtonOPTION.onClick.RemoveAllListeners ();
		ButtonHELP.onClick.RemoveAllListeners ();
		ButtonEXIT.onClick.RemoveAllListeners ();
		
		ButtonFOOD.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			PotalScript.changeScene("FOODscene");
		});
		
		ButtonITEM.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			PotalScript.changeScene("ITEMscene");
		});
		
		ButtonZUKAN.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			PotalScript.changeScene("ZUKANscene");
		});
		
		ButtonOPTION.onClick.AddListener (() => {
				
			_resetUI();
			openSetting();
			// The snapshot is taken after openSetting has loaded the sliders, giving the settings
			// close button a state to roll back to.
			tmpSaveVolume();
		});
		
		ButtonHELP.onClick.AddListener (() => {
				
			MySoundPlayer.Instance.playSE("se01");

			// The coroutine runs on the scene's caller, so it stops if that caller is destroyed or
			// its GameObject is deactivated.
			openHelp(caller);
		});
		
		// Exit hides the menu and settings through the scene callback; it does not open the quit
		// confirmation.
		ButtonEXIT.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			_closeUI();
			_Menu.transform.FindChild ("Visual").gameObject.SetActive(false);
			_Setting.transform.FindChild ("Visual").gameObject.SetActive(false);

		});


		UnityEngine.UI.Button ButtonNO = visualEnd.transform.FindChild ("Button1").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonYES = visualEnd.transform.FindChild ("Button2").GetComponent<UnityEngine.UI.Button> ();
		
		ButtonNO.onClick.RemoveAllListeners ();
		ButtonYES.onClick.RemoveAllListeners ();
		
		
		ButtonNO.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			_END.transform.FindChild ("Visual").gameObject.SetActive(false);
		});
		
		ButtonYES.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			_END.transform.FindChild ("Visual").gameObject.SetActive(false);
			Application.Quit();
		});
	}

	/// <summary>
	/// Rebinds the settings panel on every open: close restores the volume snapshot, save keeps the
	/// current volumes, and both also hide the menu and close banner 2, which openSetting opened.
	/// The sliders start at the stored volumes, and every later move writes straight to _Global,
	/// which is why close needs the snapshot to undo changes.
	/// </summary>
	void initSettingMenu()
	{
		Transform visualSetting = _Setting.transform.FindChild ("Visual");
		UnityEngine.UI.Button ButtonCLOSE = visualSetting.transform.FindChild ("Button1").GetComponent<UnityEngine.UI.Button> ();
		UnityEngine.UI.Button ButtonSAVE = visualSetting.transform.FindChild ("Button2").GetComponent<UnityEngine.UI.Button> ();
		
		ButtonCLOSE.onClick.RemoveAllListeners ();
		ButtonSAVE.onClick.RemoveAllListeners ();
		
		
		ButtonCLOSE.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			_closeUI();
			_Menu.transform.FindChild ("Visual").gameObject.SetActive(false);
			_Setting.transform.FindChild ("Visual").gameObject.SetActive(false);
			tmpLoadVolume();
			AdBanner.closeBanner(2);
		});
		
		ButtonSAVE.onClick.AddListener (() => {
			MySoundPlayer.Instance.playSE("se01");
			_closeUI();
			_Menu.transform.FindChild ("Visual").gameObject.SetActive(false);
			_Setting.transform.FindChild ("Visual").gameObject.SetActive(false);
			AdBanner.closeBanner(2);
			
		});
		
		UnityEngine.UI.Slider SliderBGM = visualSetting.transform.FindChild ("SliderBGM").GetComponent<UnityEngine.UI.Slider> ();
		UnityEngine.UI.Slider SliderSE = visualSetting.transform.FindChild ("SliderSE").GetComponent<UnityEngine.UI.Slider> ();
		
		SliderBGM.value = _Global.Instance.getBgmVolume ();
		SliderSE.value = _Global.Instance.getSeVolume ();
		
		SliderBGM.onValueChanged.RemoveAllListeners ();
		SliderSE.onValueChanged.RemoveAllListeners ();
		
		
		SliderBGM.onValueChanged.AddListener ((value) => {
			_Global.Instance.setBgmVolume(value);
		});
		
		SliderSE.onValueChanged.AddListener ((value) => {
			_Global.Instance.setSeVolume(value);
		});
	}

	public void openMenu()
	{
		// Does nothing until menuInit has found the menu panel.
		if (null != _Menu) {
			MySoundPlayer.Instance.playSE("se02");
			_Menu.transform.FindChild ("Visual").gameObject.SetActive (true);
		}
	}

	public void openSetting()
	{
		// Pairs with closeBanner(2) in the settings close and save buttons.
		AdBanner.openBanner(2);

		initSettingMenu ();
		if (null != _Setting) {
			MySoundPlayer.Instance.playSE("se01");
			_Setting.transform.FindChild ("Visual").gameObject.SetActive (true);
		}
	}



	// -----ヘルプページ
	public void openHelp(MonoBehaviour caller)
	{
		if (null == caller) {
			return;
		}
		caller.StartCoroutine (helpRunning ());
	}





	
	// -----終了確認
	public void openEnd()
	{
		// The activeSelf check keeps a repeated request from replaying the sound while the prompt
		// is already showing.
		if (null != _END && !_END.transform.FindChild ("Visual").gameObject.activeSelf) {
			MySoundPlayer.Instance.playSE("se01");
			_END.transform.FindChild ("Visual").gameObject.SetActive (true);
		}
	}

	// -----音量設定
	public void tmpSaveVolume()
	{
		// Called by the option button before any slider can change; tmpLoadVolume later returns
		// both volumes to the values taken here.
		_stackBgm = _Global.Instance.getBgmVolume ();
		_stackSe = _Global.Instance.getSeVolume ();
	}
	
	public void tmpLoadVolume()
	{
		_Global.Instance.setBgmVolume (_stackBgm);
		_Global.Instance.setSeVolume (_stackSe);
	}
}
