/*
 * Sets up the ADG, i-mobile and AMoAd SDKs and turns ad requests from any scene into plugin calls.
 * The static openBanner, closeBanner and openInterstitial store a pending id and run adAction at
 * once if the persistent instance exists; otherwise Start runs adAction after setting up the SDKs,
 * so requests made before then are served. adAction consumes each pending id and resets it to -1,
 * so only the latest request of each kind is kept. Pause and quit events pause, resume or finish
 * the SDKs.
 */
using UnityEngine;

public class AdBanner : MonoBehaviour
{
	private const string _amoadIosTAG = "NativeAd002";
	private const string _amoadAndroidTAG = "NativeAd001";
	static AdBanner							_this;
	//
	private string							_imobileSpotID=string.Empty;
	public string							_imobileIOSMediaID="YOUR_IMOBILE_IOS_MEDIA_ID";
	public string							_imobileIOSSpotID="YOUR_IMOBILE_IOS_SPOT_ID";
	public string							_imobileANDROIDMediaID="YOUR_IMOBILE_ANDROID_MEDIA_ID";
	public string							_imobileANDROIDSpotID="YOUR_IMOBILE_ANDROID_SPOT_ID";

	private string							_amoadSID=string.Empty;
	public	string							_amoadIosSID="YOUR_AMOAD_IOS_SID";
	public	string							_amoadAndroidSID="YOUR_AMOAD_ANDROID_SID";
	private string							_amoadTAG=string.Empty;

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this.gameObject);
		_this=this;
		
		// ADGインタースティシャル
		ADGUnitySDK.MessageObjName=this.gameObject.name;
		ADGUnitySDK_Second.MessageObjName=this.gameObject.name;
		// ADG側に広告表示準備の指示を出す
		if(ADGUnitySDK.canCallADG()==false){
			ADGUnitySDK.initADG();
		}
		if(ADGUnitySDK_Second.canCallADG()==false){
			ADGUnitySDK_Second.initADG();
		}

		// imobile
		_imobileSpotID=_imobileANDROIDSpotID;
		IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_IMOBILE_PUBLISHER_ID",_imobileANDROIDMediaID,_imobileSpotID);		
		IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
		IMobileSdkAdsUnityPlugin.start();

		// amoad
		_amoadSID=_amoadAndroidSID;
		_amoadTAG=_amoadAndroidTAG;
		// Places a 300x100 native ad in density units: at dpi 480 the scale is 3, a 1080x1920
		// screen becomes 360x640, so x is 30 and y is 270 minus 192, which is 78.
		float scale=Mathf.Round(Screen.dpi / 160.0f);
		float scaleWidth=Screen.width/scale;
		float scaleHeight=Screen.height/scale;
		int viewWidth=300*1;
		int viewHeight=100*1;
		int viewX=(int)((scaleWidth-viewWidth)*0.5f);
		int viewY=(int)((scaleHeight-viewHeight)*0.5f-(scaleHeight*0.3f));
		AMoAdNativeUnityPlugin.Load(_amoadSID, _amoadTAG, viewX, viewY, viewWidth, viewHeight);

		adAction();
	}

	void OnApplicationPause(bool isPause) {
		if(isPause){
			ADGUnitySDK.pauseADG();
			ADGUnitySDK_Second.pauseADG();
			IMobileSdkAdsUnityPlugin.stop();

			AMoAdNativeUnityPlugin.StopRotation(_amoadSID, _amoadTAG);
		}
		else {
			ADGUnitySDK.resumeADG();
			ADGUnitySDK_Second.resumeADG();
			IMobileSdkAdsUnityPlugin.start();
		}
	}

	void OnApplicationQuit(){
		ADGUnitySDK.finishADG();
		ADGUnitySDK_Second.finishADG();
	}

	/// <summary>
	/// Banner ids: 0 is the first ADG instance, 1 the second, 2 the AMoAd native view; interstitial
	/// 0 is nend and 1 is i-mobile. Other ids are consumed without any call.
	/// </summary>
	public void adAction(){
		if(0<=_openBanner){
			int id=_openBanner;
			_openBanner=-1;
			if(id==0){
				if(ADGUnitySDK.canCallADG()){
					ADGUnitySDK.showADG();
				}
			}
			if(id==1){
				if(ADGUnitySDK_Second.canCallADG()){
					ADGUnitySDK_Second.showADG();
				}
			}
			if(id==2){
				AMoAdNativeUnityPlugin.StartRotation(_amoadSID,_amoadTAG,30);
				AMoAdNativeUnityPlugin.Show(_amoadSID,_amoadTAG);			
			}
		}
		if(0<=_closeBanner){
			int id=_closeBanner;
			_closeBanner=-1;
			if(id==0){
				ADGUnitySDK.hideADG();
			}
			if(id==1){
				ADGUnitySDK_Second.hideADG();
			}
			if(id==2){
				AMoAdNativeUnityPlugin.Hide(_amoadSID,_amoadTAG);
				AMoAdNativeUnityPlugin.StopRotation(_amoadSID,_amoadTAG);
			}
		}
		if(0<=_openInterstitial){
			int id=_openInterstitial;
			_openInterstitial=-1;
			if(id==0){
				// nend
				NendAdInterstitial_Interface.show(0);
				return;
			}
			if(id==1){
				// imobile
				IMobileSdkAdsUnityPlugin.show(_imobileSpotID);
			}
		}
	}

	/// <summary>
	/// -1 means nothing is pending.
	/// </summary>
	static int _openBanner=-1;
	static int _closeBanner=-1;
	static int _openInterstitial=-1;
	public static void openBanner(int id){
		_openBanner=id;
		if(null!=_this){
			_this.adAction();
		}
	}
	public static void closeBanner(int id){
		_closeBanner=id;
		if(null!=_this){
			_this.adAction();
		}
	}
	public static void openInterstitial(int id){
		_openInterstitial=id;
		if(null!=_this){
			_this.adAction();
		}
	}
	/// <summary>
	/// Counts an i-mobile click; this object's name was registered as the plugin observer in Start.
	/// </summary>
	void imobileSdkAdsSpotDidClick(string value) {
		_Global.Instance.addImobileAdClickCount();
	}
	void ADGBrowserShow(string msg) {
		_Global.Instance.addADGAdClickCount();
	}
}
