/*
 * Static helpers for looking up UI children by name, converting epoch times, loading key/value
 * text resources and finding a writable Android storage folder. The child setters go through a
 * FindChild lookup and return silently when the child or its component is absent.
 * persistentDataPath tries a fixed order of candidate roots, first with a "/YOSEI/" subfolder and
 * then without, and accepts the first one pathTest finds readable and writable.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ユーティリティー
/// </summary>
public class Utility
{
    public static string screenShotHeader = "YoseiScreenShot";

	public static T getChildComponent<T>( GameObject parent, string childName)
	{
		Transform node = parent.transform.FindChild( childName);
		if( null == node )
		{
			// Yields null for component types when the child is not found.
			return default(T);
		}
		return node.GetComponent<T>();
	}
	public static void setChildComponentText( GameObject parent, string childName, string text)
	{
		Text refText = getChildComponent<Text>( parent, childName);
		if( null == refText)
		{
			return;
		}
		refText.text = text;
	}
	public static void setChildComponentSprite( GameObject parent, string childName, Sprite sprite)
	{
		Image refImage = getChildComponent<Image>( parent, childName);
		if( null == refImage)
		{
			return;
		}
		refImage.sprite = sprite;
		// SetNativeSize resizes the image to the sprite's pixel size.
		refImage.SetNativeSize();
	}
	/// <summary>
	/// The image's enabled flag is set even when the sprite is null. After SetNativeSize, the image
	/// is scaled uniformly to fit inside width by height. For example, a 1080x1917 capture into
	/// 400x280 gives scales of about 0.370 and 0.146, so it uses 0.146 and ends up about 158x280.
	/// </summary>
	public static void setChildComponentSpriteRange( GameObject parent, string childName, Sprite sprite, bool enabled, float width, float height)
	{
		Transform node = parent.transform.FindChild( childName);
		if( null == node )
		{
			return;
		}
		Image refImage = node.GetComponent<Image>();
		if( null == refImage)
		{
			return;
		}

		refImage.enabled = enabled;
		if( null == sprite )
		{
			return;
		}
		refImage.sprite = sprite;
		refImage.SetNativeSize();
		
		Rect rt = node.GetComponent<RectTransform>().rect;
		float scaleX = width / rt.width;
		float scaleY = height / rt.height;
		float scale = ( scaleX < scaleY) ? scaleX : scaleY;
		refImage.transform.localScale = new Vector3( scale, scale, scale);
	}
	public static void setChildComponentValue( GameObject parent, string childName, int value)
	{
		Text refText = getChildComponent<Text>( parent, childName);
		if( null == refText)
		{
			return;
		}
		refText.text = value.ToString();
	}
	public static void setChildComponentButtonListener( GameObject parent, string childName, UnityAction action)
	{
		Button refButton = getChildComponent<Button>( parent, childName);
		if( null == refButton )
		{
			return;
		}
		
		Button.ButtonClickedEvent buttonClickedEvent = refButton.onClick;
		if( null == buttonClickedEvent )
		{
			return;
		}

		// Replaces any existing listeners rather than adding to them.
		buttonClickedEvent.RemoveAllListeners();
		buttonClickedEvent.AddListener( action );
	}
	/// <summary>
	/// Destroy takes effect only at the end of the frame, so DetachChildren is what sets childCount
	/// to zero right away.
	/// </summary>
	public static void removeAllChildren( Transform parent )
	{
		int ch = parent.childCount;
		for( int i = 0; i < ch; ++i )
		{
			GameObject.Destroy( parent.GetChild( i).gameObject );
		}
		parent.DetachChildren();
	}
	private static readonly DateTime jan1970 = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
	public static long currentTimeSeconds()
	{
		// Whole seconds since the Unix epoch, with the fraction truncated.
		return ( long )( (DateTime.UtcNow - jan1970).TotalSeconds );
	}
	public static String getDateFromUtcTime( long utcTime)
	{
		TimeSpan t = TimeSpan.FromSeconds( utcTime);
		DateTime dc = (jan1970 + t);
		// The time stays in UTC with no local conversion, and the date format follows the current
		// culture.
		return dc.ToShortDateString();
	}

	//テキストファイル読み込み
	public static Dictionary<string, string> LoadTextFile(string filePath)
	{
		//変数準備
		Dictionary<string, string> map = null;
		
		try
		{

			byte[] bytes = null;

			string[] parts = filePath.Split('.');

			// Drops everything from the first dot onward, so "Data/items.txt" loads the resource
			// "Data/items". A missing resource throws here, and the catch below then returns null.
			bytes = Resources.Load<TextAsset>( parts[0]).bytes;
			string s_buffer = Encoding.GetEncoding ( "UTF-8" ).GetString ( bytes );
			
			//余計な文字の削除（正規表現でやりたかったで）
			// Colons are replaced with ";" before ":" is used as the key/value separator, so
			// colons inside the data do not split fields.
			string s_buffer2 = s_buffer.Replace("\r", string.Empty).Replace(":", ";").Replace( "～", "~").Trim();
			
			StringBuilder sb = new StringBuilder();
			string[] ss_buffer = s_buffer2.Split(',');
			
			//テキストが文字列かを判断して「:」を生成。
			foreach (string s_line in ss_buffer)
			{
				// A quoted field has its quotes removed, and its embedded newlines become "_", so
				// the field stays on one line; a newline after its closing quote still ends the record.
				if (s_line.StartsWith("\""))
				{
					// If there is no quote after the first character, the whole field counts as
					// quoted; otherwise the quoted part runs through the last quote.
					int close = s_line.IndexOf('"', 1) < 0 ? s_line.Length : s_line.LastIndexOf('"') + 1;
					sb.Append(s_line.Substring(0, close).Replace("\"", string.Empty).Replace("\n", "_") + s_line.Substring(close));
				}
				else
					sb.Append(s_line);
				
				sb.Append(":");
				
			}
			
			//データ保存する為の変数
			map = new Dictionary<string, string>();
			//テキストを代入
			foreach (string s_line in sb.ToString().Split('\n'))
			{
				//文字、数字ともに取得したい内容ではない場合を制御
				var num = s_line.IndexOf(":");
				if (num == -1) {
					continue;
				}
				
				//取得データが列挙型と一緒の為、数字が含まれてる部分を抜き取り
				string s_key = s_line.Substring(0,  num);
				// For example, "1,apple\n2,…" yields the key DAT1 mapped to "apple". Lines with
				// non-integer keys are skipped. A repeated integer key makes Add throw, so the
				// method returns null.
				string s_data =  s_line.Substring(num + 1);
				
				int val;
				if( int.TryParse( s_key, out val))
				{
					map.Add( "DAT" + s_key, s_data);
				}
			}

			int valCount = map.Count;

			// SIZE holds the number of DAT entries, because it is counted before SIZE itself is
			// added.
			map.Add( "SIZE", valCount.ToString());

			return map;
		}
		catch(Exception e)
		{
			Debug.Log (e);
		}
		
		return null;
	}
	/// <summary>
	/// Returns a folder path ending in a separator, or an empty string if no candidate passes. On
	/// the first pass each root must already contain a writable YOSEI folder, since Java's
	/// File.canWrite is false for a path that does not exist. The second pass tests the roots
	/// themselves.
	/// </summary>
	public static string persistentDataPath()
	{
		string path = string.Empty;
		using ( AndroidJavaClass cls_System = new AndroidJavaClass( "java.lang.System" ) )
		using ( AndroidJavaClass cls_Environment = new AndroidJavaClass( "android.os.Environment" ))
		using ( AndroidJavaObject obj_ExternalStorageDirectory = cls_Environment.CallStatic<AndroidJavaObject>( "getExternalStorageDirectory" ))
		{
			for( int j = 0; j < 2; ++j )
			{
				bool findSubFolder = ( 0 == j );
				
				/* Samsung Galaxy S4, S5, etc.. */
				path = cls_System.CallStatic< string > ( "getenv", "EXTERNAL_ALT_STORAGE" );
				
				path = pathTest( path, findSubFolder );
				if( null != path )
				{
					return path;
				}
				
				/* Samsung Galaxy S3, S2, etc.. */
				path = cls_System.CallStatic< string > ( "getenv", "EXTERNAL_STORAGE2" );
				
				path = pathTest( path, findSubFolder );
				if( null != path )
				{
					return path;
				}
				
				/* not working on some devices (Samsung S3 i.e.) */
				string emulated = cls_System.CallStatic< string > ( "getenv", "EXTERNAL_STORAGE" );
				// Only when EXTERNAL_STORAGE is set, it tries the external storage directory and
				// then EXTERNAL_STORAGE + "/ext_sd".
				if( null != emulated )
				{
					path = obj_ExternalStorageDirectory.Call< string > ( "toString" );
					
					string path2 = pathTest( path, findSubFolder );
					if( null != path2 )
					{
						return path2;
					}
					
					path = emulated + "/ext_sd";
					
					path = pathTest( path, findSubFolder );
					if( null != path )
					{
						return path;
					}
				}
				
				path = Application.persistentDataPath;
				
				path = pathTest( path, findSubFolder );
				if( null != path )
				{
					return path;
				}
				
				/* works on all devices */
				{
					string DIRECTORY_PICTURES = cls_Environment.GetStatic< string > ( "DIRECTORY_PICTURES" );
					
					using ( AndroidJavaObject obj_MediaStorageDirectory = cls_Environment.CallStatic< AndroidJavaObject > ( "getExternalStoragePublicDirectory", DIRECTORY_PICTURES) )
					{
						path = obj_MediaStorageDirectory.Call< string > ( "toString" );
						
						path = pathTest( path, findSubFolder );
						if( null != path )
						{
							return path;
						}
					}
				}
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Appends either "/YOSEI/" or "/" so the result can be prefixed directly to a file name.
	/// Returns null for null input or for a folder that is not both writable and readable.
	/// </summary>
	private static string pathTest( string path, bool SubFolder)
	{
		if( null == path )
		{
			return null;
		}
		
		if( SubFolder )
		{
			path += "/YOSEI/";
		}
		else
		{
			path += "/";
		}
		
		using ( AndroidJavaObject obj_File = new AndroidJavaObject( "java.io.File", path ) )
		{
			if( !obj_File.Call< bool >( "canWrite" ) )
			{
				return null;
			}
			
			if( !obj_File.Call< bool >( "canRead" ) )
			{
				return null;
			}
			
			return path;
		}
	}
}
