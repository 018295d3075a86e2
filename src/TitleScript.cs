using UnityEngine;

public class TitleScript : MonoBehaviour {
    private float _timer;
	// Use this for initialization
	void Start () {
        _timer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        _timer += Time.deltaTime;
        // The title screen always waits at least 2 seconds. The scene change is requested again on
        // every frame after that.
        if( 2f <= _timer)
        {
            PotalScript.changeScene("MAINscene");
        }
	}
}
