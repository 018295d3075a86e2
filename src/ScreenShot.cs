/*
 * Runs a screenshot flow across six UI panels. A mode is chosen: either the whole view or one of
 * placement slots 0–4. The chosen frame's rect is mapped from the 640x1136 design canvas to screen
 * pixels, a coroutine captures those pixels, and a confirm dialog previews them. On save, the PNG
 * is written under the folder from Utility.persistentDataPath and handed to the Android media
 * scanner, and a share dialog opens bound to that file path. closeAll runs at the start of each
 * step so only one panel is visible at a time, and each dialog rebinds its button listeners every
 * time it opens.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShot : MonoBehaviour
{
	/// <summary>
	/// Used to reset the UI and to return to the main UI whenever the flow ends, is cancelled or
	/// fails.
	/// </summary>
	public MAINsceneScript _mainSceneScript;
	
	public GameObject _ScreenShot;
	public GameObject _ScreenShotParts;
	public GameObject _ScreenShotFrame;
	public GameObject _ScreenShotAll;
	public GameObject _ScreenShotConf;
	public GameObject _ScreenShotShare;

	/// <summary>
	/// Scans the saved file through the application context and passes no completion callback, so
	/// the share dialog opens right away without waiting for the scan. An exception from the Java
	/// bridge propagates to the save handler in openConfDialog, which then returns to the main UI
	/// instead.
	/// </summary>
	void _WriteImageToAlbum( string path)
	{
		using ( AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		using ( AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) )
		using ( AndroidJavaObject obj_context = obj_Activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
		using ( AndroidJavaClass mediaScanner = new AndroidJavaClass( "android.media.MediaScannerConnection" ) )
		{
			mediaScanner.CallStatic( "scanFile", obj_context, new string[]{ path }, null, null );
			DidImageWriteToAlbum( path );
		}
	}
	/// <summary>
	/// Every mode, capture and dialog method calls this first, so panels never stack on top of each
	/// other.
	/// </summary>
	public void closeAll()
	{
		_ScreenShot.SetActive( false );
		_ScreenShotParts.SetActive( false );
		_ScreenShotFrame.SetActive( false );
		_ScreenShotAll.SetActive( false );
		_ScreenShotConf.SetActive( false );
		_ScreenShotShare.SetActive( false );
	}
	/// <summary>
	/// Button1 is shown only when at least one of placement slots 0–4 is appended and holds an
	/// actor id above zero; with no filled slot, per-slot capture would have nothing to show.
	/// </summary>
	public void openScreenShot()
	{
		_ScreenShot.SetActive( true );
		
		bool enabled = false;
		for( int placeId = 0; placeId <= 4; ++placeId )
		{
			PlacementData placement = _Global.Instance.getPlacement( placeId );
			if( placement.getAppend() && 0 < placement._actorId )
			{
				enabled = true;
				break;
			}
		}
		Transform node = _ScreenShot.transform.FindChild( "Button1" );
		node.gameObject.SetActive( enabled );
	}
	void Update ()
	{
	}

	/// <summary>
	/// The callers run closeAll before starting this coroutine, and waiting for the end of the
	/// frame lets ReadPixels read a fully rendered frame with those panels already hidden. The rect
	/// is in screen pixels, and the texture size truncates its width and height to int.
	/// </summary>
	IEnumerator _takeScreenShot( Rect rect, string filename)
	{
		MySoundPlayer.Instance.playSE( "se05" );
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D( (int)rect.width, (int)rect.height, TextureFormat.RGB24, false );
		tex.ReadPixels( rect, 0, 0 );
		// Apply uploads the read pixels so that the sprite built from this texture in
		// openConfDialog displays them.
		tex.Apply();
		yield return new WaitForEndOfFrame();

		openConfDialog( tex, filename);
	}

	/// <summary>
	/// posId selects both the "POS" + posId frame child and placement slot posId. The capture runs
	/// only if that slot is appended and its actor id is above zero; otherwise the flow returns to
	/// the main UI without capturing anything.
	/// </summary>
	public void takeScreenShotParts( int posId)
	{
		closeAll();

		string posKey = "POS" + posId;
		Transform node = _ScreenShotFrame.transform.FindChild( posKey );
		RectTransform frame = node.GetComponent<RectTransform>();

		// Only the width and height of frame.rect are kept, in design units; x and y are
		// overwritten below from anchoredPosition.
		Rect rect = frame.rect;
		
		float designWidth = 640f;
		float designHeight = 1136f;
		
		float displayWidth = Screen.width;
		float displayHeight = Screen.height;
		
		float scaleX = displayWidth / designWidth;
		float scaleY = displayHeight / designHeight;
		// Taking the smaller scale keeps the whole design canvas inside the screen, leaving
		// margins along the other axis.
		float fitScale = ( scaleX < scaleY ) ? scaleX : scaleY;
		float fitWidth = designWidth * fitScale;
		float fitHeight = designHeight * fitScale;

		// The design canvas is 640x1136, scaled to fit and centred, so the margins are split
		// evenly. E.g. on a 1080x1920 screen, scaleX is 1.6875 and scaleY about 1.690, so the
		// scale is 1.6875, the fitted height is 1917 and marginY is 1.5.
		float marginX = ( displayWidth - fitWidth ) * 0.5f;
		float marginY = ( displayHeight - fitHeight ) * 0.5f;

		// Converts design units to screen pixels. For example, with scale 1.6875, marginX 0 and
		// marginY 1.5, an anchoredPosition of (100, 200) gives x 168.75 and y 339, and a width of
		// 400 becomes 675.
		rect.x = frame.anchoredPosition.x * fitScale + marginX;
		rect.y = frame.anchoredPosition.y * fitScale + marginY;
		rect.width = rect.width * fitScale;
		rect.height = rect.height * fitScale;

		PlacementData placement = _Global.Instance.getPlacement( posId);
		int actorId = placement._actorId;

		if( placement.getAppend() && 0 < actorId )
		{
			// For example, actor 12 at seconds value T gives "YoseiScreenShot12_T.png".
			string filename = Utility.screenShotHeader + actorId +"_"+ Utility.currentTimeSeconds() +".png";
	        StartCoroutine( _takeScreenShot(rect, filename) );
		}
		else
		{
			_mainSceneScript.openMainUI( false );
		}
	}
	/// <summary>
	/// Applies the same design-to-screen mapping to the single "POS" child of the all-view panel.
	/// It does no placement check, and the file is named "AllYOSEI" followed by the current
	/// seconds.
	/// </summary>
	public void takeScreenShotAll()
	{
		closeAll();
		
		string posKey = "POS";
		Transform node = _ScreenShotAll.transform.FindChild( posKey );
		RectTransform frame = node.GetComponent<RectTransform>();

		Rect rect = frame.rect;

		float designWidth = 640f;
		float designHeight = 1136f;
		
		float displayWidth = Screen.width;
		float displayHeight = Screen.height;
		
		float scaleX = displayWidth / designWidth;
		float scaleY = displayHeight / designHeight;
		float fitScale = ( scaleX < scaleY ) ? scaleX : scaleY;
		float fitWidth = designWidth * fitScale;
		float fitHeight = designHeight * fitScale;

		float marginX = ( displayWidth - fitWidth ) * 0.5f;
		float marginY = ( displayHeight - fitHeight ) * 0.5f;

		rect.x = frame.anchoredPosition.x * fitScale + marginX;
		rect.y = frame.anchoredPosition.y * fitScale + marginY;
		rect.width = rect.width * fitScale;
		rect.height = rect.height * fitScale;
		
		string filename = "AllYOSEI" + Utility.currentTimeSeconds() +".png";
        StartCoroutine( _takeScreenShot(rect, filename) );
	}
	public void ScreenShotModeALL()
	{
		MySoundPlayer.Instance.playSE( "se01" );
		closeAll();
		_ScreenShotAll.SetActive( true );
	}
	/// <summary>
	/// Shows only the slot buttons whose placement is appended with an actor id above zero; slots
	/// that have no POS child are skipped.
	/// </summary>
	public void ScreenShotModeParts()
	{
		MySoundPlayer.Instance.playSE( "se01" );
		closeAll();
		_ScreenShotParts.SetActive( true );
		
		for( int i = 0; i <= 4; ++i )
		{
			string posKey = "POS" + i;
			Transform node = _ScreenShotParts.transform.FindChild( posKey );
			if( null == node )
			{
				continue;
			}
			
			PlacementData placement = _Global.Instance.getPlacement( i);
			bool enabled = ( placement.getAppend() && 0 < placement._actorId );
			node.gameObject.SetActive( enabled );
		}
	}
	/// <summary>
	/// Leaves only "Panel" and the matching POS child visible; if posId matches no child, only
	/// Panel stays shown.
	/// </summary>
	public void ScreenShotModeFrame( int posId)
	{
		MySoundPlayer.Instance.playSE( "se01" );
		closeAll();
		_ScreenShotFrame.SetActive( true );
		
		int ch = _ScreenShotFrame.transform.childCount;
		for( int i = 0; i < ch; ++i )
		{
			Transform node = _ScreenShotFrame.transform.GetChild( i );
			bool enabled = ( node.name.Equals( "Panel" ) || node.name.Equals( "POS" + posId ) );
			node.gameObject.SetActive( enabled );
		}
	}
	/// <summary>
	/// The sprite covers the whole texture with its pivot at the bottom left and is fitted into
	/// 400x280 on PHOTO. Both listeners capture the same tex variable. Old listeners are removed
	/// first so that a reopened dialog does not also run closures holding an already destroyed
	/// texture.
	/// </summary>
	void openConfDialog( Texture2D tex, string filename)
	{
		closeAll();
		
		Sprite sprite = Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), Vector2.zero );
		Utility.setChildComponentSpriteRange( _ScreenShotConf, "PHOTO", sprite, true, 400f, 280f );

		_ScreenShotConf.SetActive( true );
		
		Transform node;

		node = _ScreenShotConf.transform.FindChild( "Button1" );
		Button btn1 = node.GetComponent<Button>();
		btn1.onClick.RemoveAllListeners();
		// Discards the capture by freeing the texture and returning to the main UI without saving.
		btn1.onClick.AddListener( () =>
		{
			_mainSceneScript.resetAllUI();
			MySoundPlayer.Instance.playSE( "se01" );
			UnityEngine.Object.DestroyImmediate( tex );
			tex = null;
			_mainSceneScript.openMainUI( false );
		} );

		node = _ScreenShotConf.transform.FindChild( "Button2" );
		Button btn2 = node.GetComponent<Button>();
		btn2.onClick.RemoveAllListeners();
		btn2.onClick.AddListener( () =>
		{
			_mainSceneScript.resetAllUI();
			
			// The path comes back ending in a separator, so appending the file name yields a full
			// file path.
			string path = Utility.persistentDataPath();
			Directory.CreateDirectory( path );
			DirectoryInfo dirInfo = new DirectoryInfo( path );
			dirInfo.Attributes = FileAttributes.Directory;

			path += filename;
			Debug.Log( path );
			// The PNG must be encoded before DestroyImmediate frees the texture just below.
			File.WriteAllBytes( path, tex.EncodeToPNG() );
			UnityEngine.Object.DestroyImmediate( tex );
			tex = null;
			
			// The file is already written at this point; if the Android calls throw, the share
			// dialog is skipped and the main UI reopens.
			try
			{
				_WriteImageToAlbum( path );
			}
			catch( System.Exception )
			{
				_mainSceneScript.openMainUI( false );
			}
		} );
	}
	void DidImageWriteToAlbum( string screenShotPath)
	{
		openShareDialog( screenShotPath );
	}
	/// <summary>
	/// Buttons 1 to 3 each pass a service name, the fixed message, the URL and imagePath to
	/// PotalScript.shareWithScreenShot and leave the dialog open; Button4 returns to the main UI.
	/// </summary>
	void openShareDialog( string imagePath)
	{
		closeAll();
		
		_ScreenShotShare.SetActive( true );
		
		string message = "妖精を集めました。";
		string url = "http://fairy-collection.example/play/";
		
		Transform node;
		
		node = _ScreenShotShare.transform.FindChild( "Button1" );
		Button btn1 = node.GetComponent<Button>();
		btn1.onClick.RemoveAllListeners();
		btn1.onClick.AddListener( () =>
		{
			MySoundPlayer.Instance.playSE( "se01" );
			PotalScript.shareWithScreenShot( "Facebook", message, url, imagePath );
		} );
		
		node = _ScreenShotShare.transform.FindChild( "Button2" );
		Button btn2 = node.GetComponent<Button>();
		btn2.onClick.RemoveAllListeners();
		btn2.onClick.AddListener( () =>
		{
			MySoundPlayer.Instance.playSE( "se01" );
			PotalScript.shareWithScreenShot( "Twitter", message, url, imagePath );
		} );
		
		node = _ScreenShotShare.transform.FindChild( "Button3" );
		Button btn3 = node.GetComponent<Button>();
		btn3.onClick.RemoveAllListeners();
		btn3.onClick.AddListener( () =>
		{
			MySoundPlayer.Instance.playSE( "se01" );
			PotalScript.shareWithScreenShot( "Line", message, url, imagePath );
		} );
		
		node = _ScreenShotShare.transform.FindChild( "Button4" );
		Button btn4 = node.GetComponent<Button>();
		btn4.onClick.RemoveAllListeners();
		btn4.onClick.AddListener( () =>
		{
			MySoundPlayer.Instance.playSE( "se01" );
			_mainSceneScript.openMainUI( false );
		} );
	}
}
