using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Potal script.
/// </summary>
public class PotalScript : MonoBehaviour
{
	/// <summary>
	/// The _fade.
	/// </summary>
	public GameObject _fade;
	/// <summary>
	/// BGMデータ。
	/// </summary>
	public AudioClip _bgmClip;


	/// <summary>
	/// The name of the _first scene.
	/// </summary>
	public string _firstScene;

	/// <summary>
	/// Static fade state shared by all instances: 0 idle, 1 fade in, 2 unload the old scene, 3
	/// start loading, 4 wait for the load, 5 fade out, 6 finish.
	/// </summary>
	static int _step;
	/// <summary>
	/// The _async.
	/// </summary>
	static AsyncOperation _async;
	/// <summary>
	/// BGMの再生を許可するか？
	/// </summary>
	static bool _playBgm;

	/// <summary>
	/// The name of the _last.
	/// </summary>
	static string _last = string.Empty;

	static string _newScene = string.Empty;

	/// <summary>
	/// 終了ダイアログの段階
	/// </summary>
	int _endStep;
	private bool _lastPlayBgm;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		// Loads saved data before anything else runs and counts one more boot.
		_Global.Instance.LOAD ();

		_Global.Instance.addBootCount ();
		
	}


	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="isPause">If set to <c>true</c> is pause.</param>
	void OnApplicationPause (bool isPause)
	{

		// Saves on pause and reloads on resume, so data changed outside the app is picked up
		// again.
		if (isPause) {
			//終了を検知したらセーブ
			_Global.Instance.SAVE (true);

			//解析データ保存
			GameObject gaObj = GameObject.Find ("GAv4");
			if (null != gaObj) {
				GoogleAnalyticsV4 ga = gaObj.GetComponent<GoogleAnalyticsV4> ();
				if (null != ga) {
					_Global.Instance.sendAnalyticsEvent (ga);
				}
			}


		} else {
			//復帰を検知したらロード
			_Global.Instance.LOAD ();

		}
	}


	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	void OnApplicationQuit ()
	{

		_Global.Instance.SAVE (true);

	}



	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		_step = 0;
		_endStep = 0;
		changeScene (_firstScene);
	}


	/// <summary>
	/// Updates the fade.
	/// </summary>
	void fadeUpdate ()
	{
		if (_step == 0) {
			return;
		}


		SpriteRenderer fadeRenderer = _fade.GetComponent<SpriteRenderer> ();
		Color col = fadeRenderer.color;

		if (_step == 1) {
			_fade.SetActive (true);
			// Moves 20% of the remaining way to opaque each frame and snaps to 1 once past 0.99.
			col.a += (1 - col.a) * 0.2f;
			if (0.99f < col.a) {
				_step = 2;
			}
		}

		//終了したら入れ替え
		if (_step == 2) {
			col.a = 1;


			// On the first change there is no previous scene to unload.
			if (!_last.Equals (string.Empty)) {
				CommonMenuScript.Instance.menuInit (this, this.transform, delegate() {
				}, delegate() {
				});

				SceneManager.UnloadScene (_last);
			}

			//念のため
			_step = 3;

		}

		if (_step == 3) {
			if (!_newScene.Equals (string.Empty)) {
				Scene s = SceneManager.GetSceneByName (_newScene);
				// Loads additively so this portal object stays alive across scene changes.
				if (false == s.isLoaded) {
					_async = SceneManager.LoadSceneAsync (_newScene, LoadSceneMode.Additive);
					_step = 4;
				}
			}
		}

		if (_step == 4) {
			if (_async.isDone) {

				Scene s = SceneManager.GetSceneByName (_newScene);
				SceneManager.SetActiveScene (s);

				_last = _newScene;
				_newScene = string.Empty;
				_async = null;
				//メモリ消去の都合でとりあえず			
				System.GC.Collect ();
				Resources.UnloadUnusedAssets ();

				//増えすぎる前に保存する。
				_Global.Instance.SAVE (false);

				//解析情報送信(ここでやる)
				GameObject gaObj = GameObject.Find ("GAv4");
				// Find returns null when the analytics object is absent. The resulting exception
				// is caught, so the fade still finishes.
				try {
					GoogleAnalyticsV4 ga = gaObj.GetComponent<GoogleAnalyticsV4> ();
					ga.LogScreen (s.name);
					ga.DispatchHits ();
				} catch (System.Exception) {
					Debug.Log ("Failed:not found GoogleAnalytics GameObject");
				}

				_step = 5;
			}
		}


		if (_step == 5) {
			col.a += (0 - col.a) * 0.2f;
			if (col.a < 0.01f) {
				_step = 6;
			}
		}

		if (_step == 6) {
			col.a = 0;
			_fade.SetActive (false);
			_step = 0;
		}

		fadeRenderer.color = col;
	}


	/// <summary>
	/// Ends the update.
	/// </summary>
	void endUpdate ()
	{
		// Escape sets step 1. The next frame opens the end dialog, and the frame after resets to
		// 0.
		if (_endStep == 1) {
			_endStep = 2;
			CommonMenuScript.Instance.openEnd ();
			return;
		}
		if (_endStep == 2) {
			_endStep = 0;
			return;
		}


	}


	/// <summary>
	/// Updates this instance.
	/// </summary>
	void Update ()
	{
		//戻るボタン
		if(Input.GetKeyDown(KeyCode.Escape)){
			_endStep = 1;
		}



		fadeUpdate ();

		endUpdate ();


		updateBgm ();

	}


	/// <summary>
	/// シーンの交代を呼び出します。
	/// </summary>
	/// <param name="newSceneName">New scene name.</param>
	public static void changeScene (string newSceneName)
	{
		// Requests made during a transition are ignored, not queued.
		if (_step != 0) {
			return;
		}
		_step = 1;
		_newScene = newSceneName;
	}


	/// <summary>
	/// SocialConnectorのShare呼び出しのラッパー
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="url">URL.</param>
	public static void share(string text,string url){
		SocialConnector.Share (text, url, null);
	}

	/// <summary>
	/// SocialConnectorのPostMessage呼び出しのラッパー
	/// </summary>
	/// <param name="serviceType">Service type.</param>
	/// <param name="text">Text.</param>
	/// <param name="url">URL.</param>
	/// <param name="imagePath">Image path.</param>
	public static void shareWithScreenShot(string serviceType,string text,string url,string imagePath){
		// Any service name other than "Facebook", "Twitter" or "Line" falls back to Facebook.
		SocialConnector.ServiceType type = SocialConnector.ServiceType.Facebook;

		type = (serviceType.Equals("Facebook"))? SocialConnector.ServiceType.Facebook : type;
		type = (serviceType.Equals("Twitter"))? SocialConnector.ServiceType.Twitter : type;
		type = (serviceType.Equals("Line"))? SocialConnector.ServiceType.Line : type;

		SocialConnector.PostMessage(type,text,url,imagePath);
	}





	#region BGM



	/// <summary>
	/// BGMを再生する
	/// </summary>
	public static void playBGM(){
		_playBgm = true;
	}


	/// <summary>
	/// BGMを停止する
	/// </summary>
	public static void stopBGM(){
		_playBgm = false;
	}


	/// <summary>
	/// BGMの状態を更新する。
	/// </summary>
	void updateBgm(){

		//ボタンの停止、再生でフラグを管理して、別なシーンに移っても音楽データを
		//生成し直さずに済みます。これで動作が軽くなる？

		if (_lastPlayBgm == _playBgm) {
			return;
		}
		AudioSource source = GetComponent<AudioSource> ();
		if (null == source) {
			return;
		}

		source.volume = _Global.Instance.getBgmVolume ();
		if (_playBgm) {
			if (!source.isPlaying) {
				source.clip = _bgmClip;
				source.Play ();
			}
		} else {
			if (source.isPlaying) {
				source.Stop ();
			}

		}
		_lastPlayBgm = _playBgm;


	}
	#endregion



}
