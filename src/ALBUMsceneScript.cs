/*
 * Builds a horizontally paged album of PNG screenshots for one actor and keeps the scroll view
 * snapped to whole pages. Start opens banner 1, clears the scroll content and fills it through
 * resetList, then derives the page pitch and scroll range from the resulting child count;
 * OnDisable closes the same banner. Each instantiated part holds two photos, and the content is
 * padded so photos come in groups of six. LateUpdate eases the scroll toward the nearest page
 * while no mouse button is held, and Update refreshes the page label every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ALBUMsceneScript : MonoBehaviour
{
	public GameObject	_UIparent;
	public GameObject	_SVcontent;
	public GameObject	_parts;
	public GameObject	_dummy;

	private float		_fullWidth;
	/// <summary>
	/// Horizontal distance between neighbouring parts, the grid cell width plus spacing, set in
	/// Start.
	/// </summary>
	private float		_pageWidth;

	// Use this for initialization
	void Start ()
	{
		AdBanner.openBanner (1);

		CommonMenuScript.Instance.menuInit(this, _UIparent.transform, new UnityAction(()=>{
		}), new UnityAction(()=>{
		}));
		
		Utility.removeAllChildren(_SVcontent.transform);
		resetList(_Global.Instance.getAlbumIndex());


		float pitch=_SVcontent.GetComponent<GridLayoutGroup>().cellSize.x;
		pitch+=_SVcontent.GetComponent<GridLayoutGroup>().spacing.x;
		_pageWidth=pitch;
		int count=_SVcontent.transform.childCount;
		// Scroll range in part widths; for example 9 children give (3-1)*pitch. It becomes 0 with
		// fewer than 6 children, and LateUpdate then keeps the position at 0.
		_fullWidth=(count/3-1)*_pageWidth;
	}

	void OnDisable(){
		AdBanner.closeBanner (1);
	}


	private int PHOTO_MAX=60;

	/// <summary>
	/// Keeps files in the persistent data folder whose names start with Utility.screenShotHeader
	/// followed by an integer actor id before the first underscore, and only those whose id equals
	/// targetActorId; each kept file becomes a sprite in a part.
	/// </summary>
	private void resetList(int targetActorId){
		List<string> files=new List<string> ();
		
		string docPath=Utility.persistentDataPath();
		string[] filePath=Directory.GetFiles(docPath,"*.png",SearchOption.TopDirectoryOnly);
		for(int i=filePath.Length-1;0<=i;i--){
			string full=filePath[i];
			string[] ss=full.Split ('/');
			string file=ss.Last();
			if(file.StartsWith(Utility.screenShotHeader)==false){
				continue;
			}
			file=file.Replace(Utility.screenShotHeader,string.Empty);
			string[] tags=file.Split ('_');
			string actorId=tags.First();
			int targetId=-1;
			if(false==int.TryParse(actorId,out targetId)){
				continue;
			}
			if(targetId!=targetActorId){
				continue;
			}
			files.Add(full);
			// Once the list reaches PHOTO_MAX entries, the earliest added path is dropped.
			if(PHOTO_MAX<=files.Count){
				files.RemoveAt(0);
			}
		}

		GameObject parts=null;
		int paneCounter=0;
		for(int i=0;i<files.Count;i++){
			string path=files[i];
			// A file that fails to open or decode is skipped without advancing paneCounter, so
			// pairing counts only photos that loaded.
			try{
				Sprite sprite=null;
				FileStream fileStream = new FileStream(path, FileMode.Open);
				BinaryReader bin= new BinaryReader(fileStream);
				byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);
				bin.Close();
				Texture2D texture = new Texture2D(0, 0);
				texture.LoadImage(values);
				sprite = Sprite.Create(texture , new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				// An even counter starts a new two-slot part and the following odd counter fills
				// its second slot, so 5 photos give parts holding 2, 2 and 1.
				if(paneCounter%2==0){
					parts=GameObject.Instantiate <GameObject>(_parts);
					parts.GetComponent<Image>().enabled=true;
				}
				AlbumPartsScript script=parts.GetComponent<AlbumPartsScript>();
				script.init(_SVcontent.transform,sprite,paneCounter);
				paneCounter++;
			}
			catch(Exception){
			}
		}
		// An odd photo count leaves the last part's second slot empty; init with a null sprite and
		// an odd index hides Image2 there.
		if((paneCounter%2==1) && (null!=parts)){
			parts.GetComponent<AlbumPartsScript>().init(_SVcontent.transform,null,paneCounter);
			paneCounter++;
		}
		//ダミー
		while(paneCounter%6!=0){
			// Pads the counter to a multiple of 6 with one dummy per two counts; for example 2
			// photos end at 2, dummies are added at 2 and 4, and the content holds 3 children.
			if(paneCounter%2==0){
				GameObject dummy1=GameObject.Instantiate <GameObject>(_dummy);
				dummy1.transform.SetParent(_SVcontent.transform);
				dummy1.transform.localPosition=Vector3.zero;
				dummy1.transform.localScale=new Vector3(1,1,1);
			}
			paneCounter++;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		updatePage();
	}
	void LateUpdate(){
		// Snapping runs only while the pointer is not pressed, so it does not act against a drag.
		if(Input.GetMouseButton(0)==false){
			float speed=0.5f;
			Transform grid=_SVcontent.transform.parent;
			Transform mask=grid.transform.parent;
			ScrollRect scroll=mask.GetComponent<ScrollRect>();
			float x=scroll.horizontalNormalizedPosition*_fullWidth;
			// Rounds to the nearest page boundary: with pitch 200 and x 260, (260+100)/200
			// truncates to 1, so the target is 200, then clamped to _fullWidth.
			float tar=(int)((x + _pageWidth * 0.5f) / _pageWidth) * _pageWidth;
			tar=(_fullWidth<tar)?_fullWidth:tar;
			// Moves half the remaining distance each frame, so x 260 becomes 230, then 215,
			// approaching 200.
			x+=(tar-x)*speed;
			scroll.horizontalNormalizedPosition=(0<_fullWidth)?x/_fullWidth:0;
		}
	}


	public void openMenu(){
		CommonMenuScript.Instance.openMenu();
	}

	public void gotoMAINscene(){
		PotalScript.changeScene("MAINscene");
	}

	/// <summary>
	/// Shifts the content one page toward the start, clamped so localPosition.x never goes above 0.
	/// </summary>
	public void L(){
		Vector3 pos=_SVcontent.transform.localPosition;
		pos.x+=_pageWidth;
		if(0<pos.x){
			pos.x=0;
		}
		_SVcontent.transform.localPosition=pos;
	}

	/// <summary>
	/// Shifts the content one page toward the end, clamped at -_fullWidth.
	/// </summary>
	public void R(){
		Vector3 pos=_SVcontent.transform.localPosition;
		pos.x-=_pageWidth;
		if(pos.x<=-_fullWidth){
			pos.x=-_fullWidth;
		}
		_SVcontent.transform.localPosition=pos;
	}
	
	/// <summary>
	/// Shows "current/total" in the PageVal text, or clears it and hides Page when the content has
	/// no children; scrolled to -400 with pitch 200, the current page is (400+100)/200+1, truncated
	/// to 3, and the total uses the content width the same way.
	/// </summary>
	public void updatePage(){
		if(_SVcontent.transform.childCount<=0){
			GameObject pageVal=GameObject.Find("PageVal");
			pageVal.GetComponent<Text>().text="";

			GameObject page=GameObject.Find("Page");
			if(null!=page){
				page.gameObject.SetActive(false);
			}
		}
		else{
			float contentWidth=_SVcontent.GetComponent<RectTransform>().sizeDelta.x;
			float pos=-_SVcontent.transform.localPosition.x;
			GameObject pageVal=GameObject.Find("PageVal");
			pageVal.GetComponent<Text>().text=((int)((pos + _pageWidth * 0.5f) / _pageWidth + 1)).ToString() + "/" + ((int)((contentWidth + _pageWidth * 0.5f) / _pageWidth + 1)).ToString();
		}
	}
}
