/*
 * A demo screen that writes the custom-field JSON, the device token and any token error into an
 * on-screen log, and passes text typed in input fields to the LogPush tag calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class LogPushExample : MonoBehaviour {
	[SerializeField] private InputField tagK;
	[SerializeField] private InputField[] stringKV;
	[SerializeField] private InputField[] intKV;
	[SerializeField] private InputField[] doubleKV;
	[SerializeField] private InputField[] dateKV;
	[SerializeField] private InputField currentK;
	[SerializeField] private InputField deleteK;
	[SerializeField] private Text consoleText;

	private StringBuilder sb = new StringBuilder();

	private void Start () {

		// If the JSON has already arrived it is logged now; otherwise a handler is added to
		// OnCustomField, which ReceiveCustomField calls when the JSON arrives.
		if (LogPush.IsInitCustomeField) {
			// カスタムフィールド初期化完了済み
			Log(LogPush.CustomeField);
		}
		else {
			// カスタムフィールド初期化未完了（初期化待ち）
			Log("カスタムフィールドの初期化が完了していません、イベント設定");

			// 初期化完了時のイベント設定
			LogPush.OnCustomField += (string json) => { 
				Log(json);
			};
		}

		// デバイストークン取得完了時のイベント設定
		LogPush.AddOnGetDeviceTokenListener((string token) => { 
			Log(token);
		});

		// デバイストークン取得失敗時のイベント設定
		LogPush.AddOnDeviceTokenErrorListener(error => { 
			Log(error);
		});
	}

	public void OnSetTagClick () {
		// The one-argument SetTag sends an empty string as the tag value.
		LogPush.SetTag(tagK.text);
	}

	public void OnSetTagWithStringClick () {
		LogPush.SetTag(stringKV[0].text, stringKV[1].text);
	}

	public void OnSetTagWithIntClick () {
		// int.Parse throws FormatException when the field is not a whole number, so the tag is not
		// sent.
		LogPush.SetTag(intKV[0].text, int.Parse(intKV[1].text));
	}

	public void OnSetTagWithDoubleClick () {
		LogPush.SetTag(doubleKV[0].text, double.Parse(doubleKV[1].text));
	}

	public void OnSetTagWithDateClick () {
		LogPush.SetTagWithDate(dateKV[0].text, double.Parse(dateKV[1].text));
	}

	public void OnSetTagWithCurrentTimeClick () {
		LogPush.SetTagWithCurrentTime(currentK.text);
	}

	public void OnDeleteTagClick () {
		LogPush.DeleteTag(deleteK.text);
	}

	/// <summary>
	/// A null object is logged as an empty line. Each entry is followed by "--", and the text shows
	/// every entry written since the object was created.
	/// </summary>
	private void Log(object o) {
		if (o == null) o = string.Empty;

		sb.AppendLine(o.ToString());
		sb.AppendLine("--");
		consoleText.text = sb.ToString();
	}
}
