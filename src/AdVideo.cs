/*
 * Plays a reward video through the Adfurikun utility on this persistent object and tracks whether
 * it finished. show arms a step counter that Update advances one step per frame: stop the BGM,
 * count and start the video, then return to idle. While idle, Update waits for the finish callback
 * to set _videoIsEnd, then restarts the BGM. isComp lets callers check that the last video played
 * to the end.
 */
using UnityEngine;
using System.Collections;

public class AdVideo : MonoBehaviour
{
	static bool 								_videoIsEnd=false;
	static int									_playVideoStep=0;
	static bool									_comp=false;

	static AdfurikunMovieRewardUtility	_script=null;
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this.gameObject);

		_script=this.gameObject.GetComponent<AdfurikunMovieRewardUtility>();
		_script.setMovieRewardSrcObject (this.gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
		if(_playVideoStep==1){
			_videoIsEnd=false;

			PotalScript.stopBGM();
			
			_playVideoStep=2;
			return;
		}
		if(_playVideoStep==2){
			_Global.Instance.addVideoAdPlayCount();
			
			_script.playMovieReward ();

			_playVideoStep=3;
			return;
		}
		else if(_playVideoStep==3){
			_playVideoStep=0;
			return;
		}
		else if(_playVideoStep==0){
			if(false==_videoIsEnd){
				return;
			}
			GameObject pote=GameObject.Find("potal_root");
			AudioSource src=pote.GetComponent<AudioSource>();
			// The BGM restarts only if potal_root carries an AudioSource; otherwise _videoIsEnd
			// stays set and the check repeats each frame.
			if(null==src){
				return;
			}

			PotalScript.playBGM();

			_videoIsEnd=false;
		}
	}

	//for call back
	public void MovieRewardCallback2(System.Collections.ArrayList arr) {
		AdfurikunMovieRewardUtility.ADF_MovieStatus state=(AdfurikunMovieRewardUtility.ADF_MovieStatus) arr[0];
		
		if(state==AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH_PLAYING){
			Screen.orientation=ScreenOrientation.Portrait;
			
			// Marked complete only when the video has played to its end.
			_comp=true;
			_videoIsEnd=true;
		}
	}

	public static void reset(){
		_comp=false;
	}

	public static bool show(){
		_comp=false;
	
		if(null==_script){
			return false;
		}
		if(false==_script.isPreparedMovieReward()){
			return false;
		}

		_playVideoStep=1;
		return true;
	}

	public static bool isLoaded(){
		if(null!=_script){
			return _script.isPreparedMovieReward();
		}
		return false;
	}

	public static bool isComp(){
		return _comp;
	}
}
