using UnityEngine;

using NendUnityPlugin.AD;
using NendUnityPlugin.Common;

/// <summary>
/// nend interstitial
/// </summary>
public class NendAdInterstitial_Interface : MonoBehaviour
{
	public string[] iOSApiKey;
	public string[] iOSSpotId;

	// place your media API key here
	public string[] androidApiKey;
	
	// place your media spot ID here	
	public string[] androidSpotId;
	
	// 現在のプラットフォームが持つAPIキー・SpotIDを格納します
	private string[] currentApiKey;
	private string[] currentSpotId;

	bool _loaded=false;
	/// <summary>
	/// Index into the per-platform key and spot arrays; -1 means no request.
	/// </summary>
	private static int _wantLoad=-1;
	private static int _wantShow=-1;
	public static void show(int index){
		// Only queues the index; Update loads and then shows, because Show may run only after a
		// successful load.
		_wantLoad=index;
	}

	// Use this for initialization
	void Start ()
	{
		// The arrays of the platform the game is built for.
#if UNITY_IPHONE
		currentApiKey = iOSApiKey;
		currentSpotId = iOSSpotId;
#else
		currentApiKey = androidApiKey;
		currentSpotId = androidSpotId;
#endif

		NendAdInterstitial.Instance.AdLoaded += OnFinishLoadInterstitialAd;
		NendAdInterstitial.Instance.AdShown += OnShowInterstitialAd;
		NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAd;
	}

	void OnDestroy ()
	{
		NendAdInterstitial.Instance.AdLoaded -= OnFinishLoadInterstitialAd;
		NendAdInterstitial.Instance.AdShown -= OnShowInterstitialAd;
		NendAdInterstitial.Instance.AdClicked -= OnClickInterstitialAd;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(0<=_wantLoad){
			// Cleared so that a result from an earlier load cannot trigger Show.
			_loaded=false;

			int id=_wantLoad;
			_wantLoad=-1;
			_wantShow=id;
			NendAdInterstitial.Instance.Load (currentApiKey[id], currentSpotId[id]);
		}
		if(0<=_wantShow){
			if(true==_loaded){
				int id=_wantShow;
				_wantShow=-1;
				NendAdInterstitial.Instance.Show (currentSpotId[id]);
			}
		}
	}

	/// <summary>
	/// これは、広告のロード完了イベントを受け取るメソッドです。
	/// </summary>
	public void OnFinishLoadInterstitialAd(object sender, NendAdInterstitialLoadEventArgs args)
	{
		Debug.Log("広告のロード完了イベントを受け取りました。");
		// Any status not listed keeps _loaded false and leaves _wantShow pending.
		_loaded=false;
		switch (args.StatusCode)
		{
		case NendAdInterstitialStatusCode.SUCCESS:
			_loaded=true;
			break;
		case NendAdInterstitialStatusCode.INVALID_RESPONSE_TYPE:
		case NendAdInterstitialStatusCode.FAILED_AD_REQUEST:
		case NendAdInterstitialStatusCode.FAILED_AD_DOWNLOAD:
			
			_loaded=false;
			// On failure the pending show is dropped rather than retried.
			_wantLoad=-1;
			_wantShow=-1;
			break;
		}
	}

	/// <summary>
	/// これは、広告のクリックイベントを受け取るメソッドです。
	/// </summary>
	public void OnClickInterstitialAd(object sender, NendAdInterstitialClickEventArgs args)
	{
		Debug.Log ("広告のクリックイベントを受け取りました。");
		
		_Global.Instance.addNendAdClickCount();
	}

	/// <summary>
	/// これは、広告の表示イベントを受け取るメソッドです。
	/// </summary>
	public void OnShowInterstitialAd(object sender, NendAdInterstitialShowEventArgs args)
	{
		Debug.Log ("広告の表示イベントを受け取りました。");
	}
}
