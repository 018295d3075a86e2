// Stand-in for the Adfurikun reward-video SDK (AdfurikunMovieRewardUtility). Ads are a service and
// are not rebuilt: a video is always prepared; playMovieReward sends MovieRewardCallback2 with
// PLAYING to the registered object, and FINISH_PLAYING a few frames later.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        PLAYING,
        FINISH_PLAYING,
    }

    GameObject source;

    public void setMovieRewardSrcObject(GameObject obj) => source = obj;

    public bool isPreparedMovieReward() => true;

    public void playMovieReward()
    {
        Debug.Log("AdfurikunMovieRewardUtility.playMovieReward()");
        StartCoroutine(play());
    }

    IEnumerator play()
    {
        source.SendMessage("MovieRewardCallback2", new ArrayList { ADF_MovieStatus.PLAYING });
        for (int frame = 0; frame < 3; frame++) yield return null;
        Debug.Log("AdfurikunMovieRewardUtility: video finished");
        source.SendMessage("MovieRewardCallback2", new ArrayList { ADF_MovieStatus.FINISH_PLAYING });
    }
}
