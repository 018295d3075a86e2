using UnityEngine;

/// <summary>
/// Plays the sound effects through the AudioSource of the "Global" object, at the SE volume.
/// </summary>
public class MySoundPlayer : MonoBehaviour
{
	private static MySoundPlayer _instance;

	/// <summary>
	/// 効果音データ (se01 ... se08)
	/// </summary>
	public AudioClip[] _seClips;

	public static MySoundPlayer Instance {
		get {
			if (null == _instance) {
				GameObject core = GameObject.Find ("Global");
				if (null == core) {
					return null;
				}
				MySoundPlayer com = core.GetComponent<MySoundPlayer> ();
				if (null == com) {
					return null;
				}
				_instance = com;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Plays the clip of that name once; a name it does not hold plays nothing.
	/// </summary>
	public void playSE(string name)
	{
		foreach (AudioClip clip in _seClips) {
			if (clip.name.Equals (name)) {
				GetComponent<AudioSource> ().PlayOneShot (clip, _Global.Instance.getSeVolume ());
				return;
			}
		}
	}
}
