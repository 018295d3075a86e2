/*
 * Loads CacheScene additively with its activation held back. Once both the load progress and a
 * timer floor reach 0.9, it requests Titlescene and releases activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScript : MonoBehaviour {
    private float _timer;
	private AsyncOperation operation;

	// Use this for initialization
	void Start () {
        _timer = 0f;
		operation = SceneManager.LoadSceneAsync("CacheScene",LoadSceneMode.Additive);
		operation.allowSceneActivation = false;
	}

	// Update is called once per frame
	void Update () {
		if( null == operation)
		{
			return;
		}

        _timer += Time.deltaTime;
		// Capping progress by half the elapsed time keeps the splash up for at least 1.8 seconds.
		// Unity holds progress at 0.9 while activation is disallowed, which is why 0.9 is the
		// threshold.
		float progress = Mathf.Min(operation.progress, _timer * 0.5f);

        if( 0.9f <= progress )
        {
			PotalScript.changeScene( "Titlescene");
			operation.allowSceneActivation = true;
        }
	}
}
