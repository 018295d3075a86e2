/// <summary>
/// Placement data.
/// </summary>
using UnityEngine;

/// <summary>
/// State of one placement slot, saved to PlayerPrefs under keys
/// "PlacementData&lt;index&gt;_&lt;field&gt;".
/// </summary>
public class PlacementData
{
	/// <summary>
	/// False means the slot is empty. Every caller skips drawing and tap handling for an empty
	/// slot.
	/// </summary>
	private bool _append;

	/// <summary>
	/// The name of the _sprite.
	/// </summary>
	public string _spriteName = string.Empty;
	/// <summary>
	/// The _anime timer.
	/// </summary>
	public float _animeTimer;
	/// <summary>
	/// The _anime.
	/// </summary>
	public int _anime;
	/// <summary>
	/// The _last chk timer.
	/// </summary>
	public long _lastChkTimer;
	/// <summary>
	/// The _wait timer.
	/// </summary>
	public float _waitTimer;
	/// <summary>
	/// The _actor identifier.
	/// </summary>
	public int _actorId;
	/// <summary>
	/// The _timer identifier.
	/// </summary>
	public int _timerId;
	/// <summary>
	/// 0：通常１：捕獲中
	/// </summary>
	public int _catchState;

	/// <summary>
	/// ロストID
	/// </summary>
	public int _lostId;



	/// <summary>
	/// Initializes a new instance of the <see cref="PlacementData"/> class.
	/// </summary>
	public PlacementData ()
	{
		resetPD ();
	}


	/// <summary>
	/// Gets the append.
	/// </summary>
	/// <returns><c>true</c>, if append was gotten, <c>false</c> otherwise.</returns>
	public bool getAppend ()
	{
		return _append;
	}


	/// <summary>
	/// Appends the ON.
	/// </summary>
	public void AppendON ()
	{
		_append = true;
	}


	/// <summary>
	/// Resets the P.
	/// </summary>
	public void resetPD ()
	{
		// Returns the slot to empty, with all ids 0 and no sprite, the same state a new instance
		// starts in.
		_append = false;
		_animeTimer = 0;
		_anime = 0;
		_lastChkTimer = 0;
		_spriteName = string.Empty;
		_waitTimer = 0;
		_actorId = 0;
		_timerId = 0;
		_catchState = 0;
		_lostId = 0;
	}


	/// <summary>
	/// Load the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void LOAD (int index)
	{
		string prefix = "PlacementData" + index;


		_animeTimer = PlayerPrefs.GetFloat (prefix + "_animeTimer", 0);
		_waitTimer = PlayerPrefs.GetFloat (prefix + "_waitTimer", 0);
		_anime = PlayerPrefs.GetInt (prefix + "_anime", 0);
		_actorId = PlayerPrefs.GetInt (prefix + "_actorId", 0);
		_timerId = PlayerPrefs.GetInt (prefix + "_timerId", 0);
		_catchState = PlayerPrefs.GetInt (prefix + "_catchState", 0);
		_lostId = PlayerPrefs.GetInt (prefix + "_lostId", 0);

		// Stored as a string because PlayerPrefs has no long type. A missing or unparsable value
		// loads as 0.
		string lastChk = PlayerPrefs.GetString (prefix + "_lastChkTimer", string.Empty);
		long lastChkVal = 0;
		long.TryParse (lastChk, out lastChkVal);
		_lastChkTimer = lastChkVal;

		_spriteName = PlayerPrefs.GetString (prefix + "_spriteName", string.Empty);
		// The flag is stored as 1 or 0, and any value other than 1 loads as false.
		_append = PlayerPrefs.GetInt (prefix + "_append", 0) == 1;
	}


	/// <summary>
	/// Save the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SAVE (int index)
	{
		string prefix = "PlacementData" + index;

		PlayerPrefs.SetFloat (prefix + "_animeTimer", _animeTimer);
		PlayerPrefs.SetFloat (prefix + "_waitTimer", _waitTimer);
		PlayerPrefs.SetInt (prefix + "_anime", _anime);
		PlayerPrefs.SetInt (prefix + "_actorId", _actorId);
		PlayerPrefs.SetInt (prefix + "_timerId", _timerId);
		PlayerPrefs.SetInt (prefix + "_catchState", _catchState);
		PlayerPrefs.SetInt (prefix + "_lostId", _lostId);
		// Saved as text to keep the full long value, matching LOAD.
		PlayerPrefs.SetString (prefix + "_lastChkTimer", _lastChkTimer.ToString ());

		PlayerPrefs.SetString (prefix + "_spriteName", _spriteName);
		PlayerPrefs.SetInt (prefix + "_append", _append ? 1 : 0);

	}



}
