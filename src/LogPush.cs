using System;
using UnityEngine;

public class LogPush : MonoBehaviour {
	/// <summary>
	/// カスタムフィールド値取得完了時のイベント
	/// </summary>
	public static Action<string> OnCustomField;

	/// <summary>
	/// カスタムフィールド値取得完了済みかどうか
	/// </summary>
	/// <value><c>true</c> if is init custome field; otherwise, <c>false</c>.</value>
	public static bool IsInitCustomeField { get ; private set ;}

	/// <summary>
	/// JSON形式のカスタムフィールド
	/// </summary>
	/// <value>The custome field.</value>
	public static string CustomeField { get; private set; }

	// Android Java class
	private static AndroidJavaClass jc;

	#region DeviceToken
	private static string deviceToken = null; // 取得済みのデバイストークン値
	private static bool receiveDeviceTokenHasAlreadyBeenCalled = false; // デバイストークン取得完了済みかどうか
	private static Action<string> OnGetDeviceToken = null; // デバイストークン値取得完了時のイベント再生リスト
	private static string deviceTokenError = null; // 取得済みのデバイストークン取得エラー文字列
	private static bool deviceTokenErrorHasAlreadyBeenCalled = false; // デバイストークン取得失敗済みかどうか
	private static Action<string> OnGetDeviceTokenError = null; // デバイストークン取得失敗時のイベント再生リスト
	#endregion

	/// <summary>
	/// A single lock guards both the "already called" flags and the listener lists, so a listener
	/// added during a callback is neither missed nor run twice.
	/// </summary>
	private static UnityEngine.Object lock1 = new UnityEngine.Object ();

	#region public methods
	/// <summary>
	///	デバイストークン取得完了時のイベント登録
	///	既に取得済みの場合は直ぐにfを呼びだす
	/// </summary>
	/// <param name="f">string型のデバイストークン値を引数にとる型</param>
	public static void AddOnGetDeviceTokenListener(Action<string> f) {
		lock (lock1) {
			if (receiveDeviceTokenHasAlreadyBeenCalled) {
				f.Invoke (deviceToken);
			} else {
				// Each registration wraps f, so the same f added twice runs twice. Listeners are
				// never removed.
				OnGetDeviceToken += (string s) => f.Invoke(s);
			}
		}
	}

	/// <summary>
	/// デバイストークン取得失敗時のイベント登録
	/// 既に取得済みの場合は直ぐfを呼びだす
	/// </summary>
	/// <param name="f">string型のデバイストークン取得失敗値を引数にとる型</param>
	public static void AddOnDeviceTokenErrorListener(Action<string> f) {
		lock (lock1) {
			if (deviceTokenErrorHasAlreadyBeenCalled) {
				f.Invoke (deviceTokenError);
			} else {
				OnGetDeviceTokenError += (string s) => f.Invoke (s);
			}
		}
	}

	private static AndroidJavaClass Android
	{
		get
		{
			if ( jc == null ) {
				// The Java class handle is created once on first use and reused for every bridge
				// call.
				jc = new AndroidJavaClass ("net.logbk.logpushlib.UnityActivity");
			}
			return jc;
		}
	}

	#region カスタムフィールドタグ操作
	/// <summary>
	/// カスタムフィールドをタグを操作する。
	/// </summary>
	/// <param name="key">タグKey</param>
	/// <param name="value">タグValue（null指定の場合は空文字）</param>
	public static void SetTag(string key, string value = null) {
		// Null and empty values are both sent to Java as an empty string.
		if (string.IsNullOrEmpty(value)) value = string.Empty;

		Android.CallStatic ("SetTag", key, value);
	}

	/// <summary>
	/// カスタムフィールドのタグを操作する
	/// </summary>
	/// <param name="key">タグKey</param>
	/// <param name="value">タグValue（int型）</param>
	public static void SetTag(string key, int value) {
		Android.CallStatic ("SetTag", key, value.ToString());
	}

	/// <summary>
	/// カスタムフィールドのタグを操作する
	/// </summary>
	/// <param name="key">タグKey</param>
	/// <param name="value">タグValue（double型）</param>
	public static void SetTag(string key, double value) {
		// Sent with "." as the decimal separator whatever the device's locale.
		Android.CallStatic ("SetTag", key, value.ToString (System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// カスタムフィールドのタグを操作する
	/// </summary>
	/// <param name="key">タグKey</param>
	public static void SetTagWithCurrentTime(string key) {
		Android.CallStatic ("SetTagWithCurrentTime", key);
	}

	/// <summary>
	/// カスタムフィールドのタグを操作する
	/// </summary>
	/// <param name="key">タグKey</param>
	/// <param name="secondsSince1970">1970年1月1日からの秒数</param>
	public static void SetTagWithDate(string key, double secondsSince1970) {
		Android.CallStatic ("SetTagWithDate", key, secondsSince1970);
	}

	/// <summary>
	/// タグを削除する
	/// </summary>
	/// <param name="key">削除するタグのKey</param>
	public static void DeleteTag(string key) {
		Android.CallStatic ("DeleteTag", key);
	}
	#endregion

	#region デバイストークン取得

	/// <summary>
	/// This method takes no lock and does not set the received flag or notify listeners.
	/// </summary>
	[Obsolete ("Do not use this method.")]
	public void DeviceToken(string token) {
		if ( Debug.isDebugBuild ) {
			Debug.Log ("DeviceToken token : " + token);
		}
		deviceToken = token;
	}

	[Obsolete ("Use AddOnGetDeviceTokenListener.")]
	public static string GetDeviceToken() {
		return deviceToken;
	}
	#endregion
	#endregion

	#region Android Callback Methods
	/// <summary>
	/// Android Callback
	/// カスタムフィールド取得成功時に呼び出される
	/// </summary>
	/// <param name="json">カスタムフィールド（Android側で取得して、Unityへ橋渡したもの）</param>
	public void ReceiveCustomField(string json) {
		if (Debug.isDebugBuild) {
			Debug.Log("ReceiveCustomField json : " + json);
		}

		// The flag is set before listeners run, so a late subscriber that checks it cannot miss
		// the value.
		IsInitCustomeField = true;
		CustomeField = string.IsNullOrEmpty(json) ? string.Empty : json;
		if (OnCustomField != null) {
			OnCustomField (CustomeField);
		}
	}

	/// <summary>
	/// Android Callback
	/// デバイストークン取得成功時に呼び出される
	/// </summary>
	/// <param name="token">デバイストークン</param>
	public void ReceiveDeviceToken(string token) {
		lock (lock1) {
			if (Debug.isDebugBuild)
			{
				Debug.Log("ReceiveDeviceToken : " + token);
			}
			// The flag and the value are set before listeners run, so anyone registering
			// afterwards gets the token at once.
			receiveDeviceTokenHasAlreadyBeenCalled = true;
			deviceToken = token;

			// イベントはデバイストークンが確かに取得されてから再生する
			if (OnGetDeviceToken != null) {
				OnGetDeviceToken (deviceToken);
			}
		}
	}

	/// <summary>
	/// Android Callback
	/// デバイストークン取得失敗時に呼び出される
	/// デバイストークンが取得できなくても、特に問題はない
	/// </summary>
	/// <param name="error">error info.</param>
	public void DeviceTokenError(string error) {
		lock (lock1) {
			if( Debug.isDebugBuild )
			{
				Debug.Log("DeviceTokenError : " + error);
			}
			// A later success does not clear this flag. Error listeners registered afterwards
			// still receive the old error.
			deviceTokenErrorHasAlreadyBeenCalled = true;
			deviceTokenError = error;

			if (OnGetDeviceTokenError != null) {
				OnGetDeviceTokenError (deviceTokenError);
			}
		}
	}
	#endregion
}
