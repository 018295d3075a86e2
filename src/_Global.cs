/*
 * Holds game-wide state in a singleton that survives scene loads. That state covers the CSV-backed
 * data tables, saved scroll positions, per-ID flags and counters keyed by ID strings, placement
 * slots, seal counts, volumes and usage counters. Instance finds the GameObject named "Global" on
 * first access and caches its component, and Awake creates the data tables. LOAD reads everything
 * from _MyPrefs and sets _isLoad. SAVE writes it all back but returns at once until LOAD has run,
 * so in-memory defaults never overwrite stored values.
 */
using UnityEngine;
using System.Collections.Generic;

public class _Global : MonoBehaviour {
	/** インスタンス */
	private static _Global _instance;


    // CSVから設定値取得する用
    public _ACTOR _dataACTOR = null;
	/// <summary>
	/// These tables, like _dataACTOR, are created in Awake and stay null until then.
	/// </summary>
	public _ITEM _dataITEM = null;
    public _FOOD _dataFOOD = null;
    public _PARK _dataPARK = null;

    // ページ
    public float _FoodPage = 0.0f;
    public float _ItemPage = 0.0f;
    /// <summary>
    /// Normalized horizontal scroll positions; LOAD clamps negative values to 0. The collection
    /// scene stores _ZukanPage from OnDestroy and reads it in Start.
    /// </summary>
    public float _ZukanPage = 0.0f;

    // セーブロード用データ
    private Dictionary<string, bool> _ITEMhave = new Dictionary<string, bool>();
    /// <summary>
    /// Flags and counters keyed by an ID string such as "7"; a missing key reads as false or 0
    /// through the getters.
    /// </summary>
    private Dictionary<string, bool> _ACTORhave = new Dictionary<string, bool>();
    private Dictionary<string, int>  _ACTORcomeCount = new Dictionary<string, int>();
    private Dictionary<string, int>  _ACTORmoreplayCount = new Dictionary<string, int>();
    private Dictionary<string, bool> _LOSThave = new Dictionary<string, bool>();
    private Dictionary<string, int>  _LOSTcount = new Dictionary<string, int>();
    /// <summary>
    /// Keyed by slot position; getPlacement creates entries on demand.
    /// </summary>
    private Dictionary<int, PlacementData> _placement = new Dictionary<int, PlacementData>();
    /** 囚われのシール数 */
    private int _seal = 0;
    /** 貯めたシール数 */
    private int _TotalSeal = 0;
    /** 加算待ちのシール数 */
    private int _addSeal = 9999;
    /** BGM */
    private float _bgmVolume = 0.0f;
    /** SE */
    private float _seVolume = 0.0f;
    /** アルバム シーンからどの子を開いたか */
    private int _albumIndex = 0;
    /** お気に入りの背景名前 */
    private string _backgroundName = string.Empty;
    /** 確定したフード指定 */
    private string _currentSettingFood = string.Empty;
    /** 確定したアイテム指定 */
    private string _currentSettingItem = string.Empty;
    /** 助けを求めた */
    private bool _wantHelp = true;
    /** 飛び出した人数 */
    private int _QueenCount = 0;
    /** ゲームを始めた時間 */
    private long _firstTime = 0;
    /** 今日のシール作成チェック用時間 */
    private long _todaySealCheckTimer = 0;
    /** 今日作成したシール数 */
    private int _todaySeal = 0;
    /** ブート回数チェック用時間 */
    private long _bootCountCheckTimer = 0;
    /** 今日のブート回数 */
    private int _todayBootCount = 0;
    /** 最高記録ブート回数 */
    private int _maxBootCount = 0;
    /** imobile 広告を押した数 */
    private int _imobileAdClickCount = 0;
    /** ADGeneration 広告を押した数 */
    private int _ADGAdClickCount = 0;
    /** Nend 広告を押した数 */
    private int _NendAdClickCount = 0;
    /** 動画広告見た数 */
    private int _VideoAdPlayCount = 0;
    /** すでに読み込んだか */
    private bool _isLoad = false;






    /** コンストラクタ */
    _Global()
    {
        _isLoad = false;
    }

	/** インスタンス */
	public static _Global Instance
	{
		get
		{
			// Returns null, without caching anything, when the "Global" object or its component is
			// missing, so a later access tries again; once found, the component is cached.
			if(null == _instance)
			{
				// インスタンス取得
				GameObject obj = GameObject.Find("Global");
				if (null == obj)
				{
					return null;
				}

				_Global comp = obj.GetComponent<_Global>();
				if (null == comp)
				{
					return null;
				}

				_instance = comp;
		    }

			return _instance;
		}
    }

    // 最初の更新前に初期化
    void Awake()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);

        // CSVから設定値を取得する用
        _dataACTOR = new _ACTOR();
        // Each table is rebuilt whenever Awake runs on a new instance.
        _dataITEM = new _ITEM();
        _dataFOOD = new _FOOD();
        _dataPARK = new _PARK();
    }

    // ---
    public bool getITEMhave(string id)
    {
        bool have = false;
        // On a miss TryGetValue leaves have false, so unknown IDs count as not owned.
        _ITEMhave.TryGetValue(id, out have);

        return have;
    }

    // ---
    public void setITEMhave(string id)
    {
        // The set methods only ever store true; no method in this class clears a flag.
        bool have = false;
        if (_ITEMhave.TryGetValue(id, out have))
        {
            _ITEMhave[id] = true;
        }
        else
        {
            _ITEMhave.Add(id, true);
        }
    }

    // ---
    public bool getACTORhave(string id)
    {
        bool have = false;
        _ACTORhave.TryGetValue(id, out have);

        return have;
    }

    // ---
    public void setACTORhave(string id)
    {
        bool have = false;
        if (_ACTORhave.TryGetValue(id, out have))
        {
            _ACTORhave[id] = true;
        }
        else
        {
            _ACTORhave.Add(id, true);
        }
    }

    // ---
    public int getACTORcomeCount(string id)
    {
        int count = 0;
        _ACTORcomeCount.TryGetValue(id, out count);

        return count;
    }

    // ---
    public void addACTORcomeCount(string id)
    {
        int count = 0;
        // The first call stores 1 and later calls add 1, e.g. missing becomes 1 and 1 becomes 2.
        if ( _ACTORcomeCount.TryGetValue(id, out count) )
        {
            _ACTORcomeCount[id] = count + 1;
        }
        else
        {
            _ACTORcomeCount.Add(id, 1);
        }
    }

    // ---
    public int getACTORmoreplayCount(string id)
    {
        int count = 0;
        _ACTORmoreplayCount.TryGetValue(id, out count);

        return count;
    }

    // ---
    public void addACTORmoreplayCount(string id)
    {
        int count = 0;
        if ( _ACTORmoreplayCount.TryGetValue(id, out count) )
        {
            _ACTORmoreplayCount[id] = count + 1;
        }
        else
        {
            _ACTORmoreplayCount.Add(id, 1);
        }
    }
    
    // ---
    public bool getLOSThave(string id)
    {
        bool have = false;
        _LOSThave.TryGetValue(id, out have);

        return have;
    }

    // ---
    public void setLOSThave(string id)
    {
        bool have = false;
        if (_LOSThave.TryGetValue(id, out have))
        {
            _LOSThave[id] = true;
        }
        else
        {
            _LOSThave.Add(id, true);
        }
    }

    // ---
    public int getLOSTCount(string id)
    {
        int count = 0;
        _LOSTcount.TryGetValue(id, out count);

        return count;
    }

    // ---
    public void addLOSTCount(string id)
    {
        int count = 0;
        if ( _LOSTcount.TryGetValue(id, out count) )
        {
            _LOSTcount[id] = count + 1;
        }
        else
        {
            _LOSTcount.Add(id, 1);
        }
    }

    // ---
    public PlacementData getPlacement(int pos)
    {
        // あるかな？
        PlacementData pd;
        // Returns the stored slot if present; otherwise a new PlacementData is created and stored.
        // Callers never get null, and every queried slot becomes part of what SAVE writes.
        if (_placement.TryGetValue(pos, out pd))
        {
            return pd;
        }

        // なければ作ります
        pd = new PlacementData();
        _placement.Add(pos, pd);

        return pd;
    }

    // ---
    public int getPlacementAnyPos(string name)
    {
        // 全部チェック
        foreach(KeyValuePair<int, PlacementData> kvp in _placement)
        {
            // Returns the first appended slot whose _spriteName equals name, in dictionary
            // enumeration order, or -1 when none matches.
            if (kvp.Value.getAppend() && kvp.Value._spriteName.Equals(name))
            {
                return kvp.Key;
            }
        }

        return -1;
    }

	// ---
	public int getSEAL()
	{
		return _seal;
	}

	// ---
	public void setSEAL(int seal)
	{
        // Caps values at 999999999; negative values pass through unchanged.
        if (999999999 < seal) seal = 999999999;
        _seal = seal;
	}

    public int getAddSEAL()
    {
        return _addSeal;
    }
    public void setAddSEAL(int seal)
    {
        if (999999999 < seal) seal = 999999999;
        _addSeal = seal;
    }

    // ---
    public int getTotalSEAL()
    {
        return _TotalSeal;
    }

    public void addTotalSEAL(int seal)
    {
        // Caps the input first, so both the total and the daily count receive the capped amount.
        if (999999999 < seal) seal = 999999999;

        // 合計に加算
        _TotalSeal += seal;

        long nowTime = Utility.currentTimeSeconds();
        // The first call opens the window at the current time.
        if (0 == _todaySealCheckTimer)
        {
            _todaySealCheckTimer = nowTime;
        }

        // 24時間経ったらリセット
        if ((24 * 60 * 60) < (nowTime - _todaySealCheckTimer))
        {
            _todaySealCheckTimer = nowTime;
            _todaySeal = 0;
        }

        _todaySeal += seal;
    }

	public string getBackgroundName()
	{
		return _backgroundName;
	}

	public void setBackgroundName(string name)
	{
		_backgroundName = name;
	}

    // ---
    public void setCurrentSettingFood(string name)
    {
        _currentSettingFood = name;
    }
	public string getCurrentSettingFood()
	{
		return _currentSettingFood;
	}

    // ---
    public void setCurrentSettingItem(string name)
    {
        _currentSettingItem = name;
    }
    public string getCurrentSettingItem()
    {
        return _currentSettingItem;
    }

    // ---
    public void setBgmVolume(float value)
    {
        _bgmVolume = value;
        // Clamps the volume to the range 0 to 1.
        _bgmVolume = (_bgmVolume < 0.0f) ? 0.0f : _bgmVolume;
        _bgmVolume = (1.0f < _bgmVolume) ? 1.0f : _bgmVolume;

        // 再生中のやつ変える
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
		foreach (AudioSource audio in audios)
		{
			audio.volume = _bgmVolume;
		}        
    }
	public float getBgmVolume()
	{
		return _bgmVolume;
	}

    // ---
    public void setSeVolume(float value)
    {
        _seVolume = value;
        // Clamps the same way as the music volume but changes no playing sound.
        _seVolume = (_seVolume < 0.0f) ? 0.0f : _seVolume;
        _seVolume = (1.0f < _seVolume) ? 1.0f : _seVolume;

        // 次にならすSEから変える  
    }
	public float getSeVolume()
	{
		return _seVolume;
	}

    // ---
    public int getAlbumIndex()
    {
        return _albumIndex;
    }
    public void setAlbumIndex(int actorId)
    {
        _albumIndex = actorId;
    }

    // ---
    public void setWantHelp()
    {
        _wantHelp = true;
    }
    public void resetWantHelp()
    {
        _wantHelp = false;
    }
    public bool getWantHelp()
    {
        return _wantHelp;
    }

    // ---
    public int getQueenCount()
    {
        return _QueenCount;
    }
    public void addQueenCount()
    {
        ++_QueenCount;
    }

    // ---
    public void addBootCount()
    {
        long nowTime = Utility.currentTimeSeconds();
        // Uses the same rolling window as addTotalSEAL.
        if (0 == _bootCountCheckTimer)
        {
            _bootCountCheckTimer = nowTime;
        }

        // 24時間経ったらリセットして最高記録回数を見る
        if ((24 * 60 * 60) < (nowTime - _bootCountCheckTimer))
        {
            _bootCountCheckTimer = nowTime;
            // On rollover the record keeps the larger count before the daily count resets.
            // Example: today 5 and max 3 give max 5.
            if (_maxBootCount < _todayBootCount)
            {
                _maxBootCount = _todayBootCount;
            }
            _todayBootCount = 0;
        }

        ++_todayBootCount;
    }


    // --- imobile 広告を押した数
    public void addImobileAdClickCount()
    {
        ++_imobileAdClickCount;
    }

    // --- ADGeneration 広告を押した数
    public void addADGAdClickCount()
    {
        ++_ADGAdClickCount;
    }

    // --- Nend 広告を押した数
    public void addNendAdClickCount()
    {
        ++_NendAdClickCount;
    }

    // --- 動画広告見た数
    public void addVideoAdPlayCount()
    {
        ++_VideoAdPlayCount;
    }

    // ---
    public void sendAnalyticsEvent(GoogleAnalyticsV4 analytics)
    {
        // ゲームを始めた時間
        string date = Utility.getDateFromUtcTime(_firstTime);
        // Reports the first-start time as a date string.
        analytics.LogEvent("info", "_firstTime", date, 0);

        // 合計
        analytics.LogEvent("Seal", "_totalSeal", _TotalSeal.ToString(), _TotalSeal);

        // 今日集めた
        analytics.LogEvent("Seal", "_todaySeal", _todaySeal.ToString(), _todaySeal);

        // 今日の起動回数
        analytics.LogEvent("Boot", "_todayBootCount", _todayBootCount.ToString(), _todayBootCount);



        // imobile 広告を押した数
        analytics.LogEvent("AD", "_imobileAdClickCount", _imobileAdClickCount.ToString(), _imobileAdClickCount);

        // ADGeneration 広告を押した数
        analytics.LogEvent("AD", "_ADGAdClickCount", _ADGAdClickCount.ToString(), _ADGAdClickCount);

        // Nend 広告を押した数
        analytics.LogEvent("AD", "_NendAdClickCount", _NendAdClickCount.ToString(), _NendAdClickCount);

        // 動画広告見た数
        analytics.LogEvent("AD", "_VideoAdPlayCount", _VideoAdPlayCount.ToString(), _VideoAdPlayCount);


        // 図鑑の完成度
        int all = 0;
        // Uses the same completion formula as the collection scene's updateComp: owned actors plus
        // owned lost items, out of two points for each nonzero-ID actor, truncated to a whole
        // percent.
        int allHave = 0;
        int allLostSet = 0;
        int allLostHave = 0;
        for (int i = 1, max = _dataACTOR.size(); i <= max; ++i)
        {
            // どの子供か
            _ACTOR_DATA data = _dataACTOR.get(i);
            if (0 == data.ID) continue;
            ++all;

            ++allLostSet;
            allHave += (Instance.getACTORhave(data.ID.ToString())) ? 1 : 0;
            allLostHave += (Instance.getLOSThave(data.ID.ToString())) ? 1 : 0;
        }
        int percent = (100 * (allHave + allLostHave)) / (all + allLostSet);
        analytics.LogEvent("ZUKAN", "comp", percent.ToString(), percent);
    }

    // ---
	public void LOAD()
	{
		// プレファレンスから読み込み
		_MyPrefs.load();

		// Missing keys read as 0.0, and negative stored values are clamped to 0 below.
		_FoodPage = _MyPrefs.GetFloat("_FoodPage", 0.0f);
		_ItemPage = _MyPrefs.GetFloat("_ItemPage", 0.0f);
		_ZukanPage = _MyPrefs.GetFloat("_ZukanPage", 0.0f);
		if (_FoodPage < 0.0f) _FoodPage = 0.0f;
		if (_ItemPage < 0.0f) _ItemPage = 0.0f;
		if (_ZukanPage < 0.0f) _ZukanPage = 0.0f;

		_seal = _MyPrefs.GetInt("_seal", 0);
        // A first load starts with 1000 pending seals, not the field's starting value of 9999.
        _addSeal = _MyPrefs.GetInt("_addSeal", 1000);
		// Volumes default to 0.5 and are only stored here; unlike setBgmVolume, they are not
		// clamped or applied to audio sources.
		_bgmVolume = _MyPrefs.GetFloat("_bgmVolume", 0.5f);
		_seVolume = _MyPrefs.GetFloat("_seVolume", 0.5f);
		_albumIndex = _MyPrefs.GetInt("_albumIndex", 0);
		// Stored as 1 or 0, and a missing key reads as true.
		_wantHelp = (1 == _MyPrefs.GetInt("_wantHelp", 1));
		_backgroundName = _MyPrefs.GetString("_backgroundName", string.Empty);
		_QueenCount = _MyPrefs.GetInt("_QueenCount", 0);

        // Passes the existing dictionary instances for _MyPrefs to fill.
        _MyPrefs.GetDictionary<string, bool>("_ITEMhave", _ITEMhave);
        _MyPrefs.GetDictionary<string, bool>("_ACTORhave", _ACTORhave);
        _MyPrefs.GetDictionary<string, int>("_ACTORcomeCount", _ACTORcomeCount);
        _MyPrefs.GetDictionary<string, int>("_ACTORmoreplayCount", _ACTORmoreplayCount);
        _MyPrefs.GetDictionary<string, bool>("_LOSThave", _LOSThave);
        _MyPrefs.GetDictionary<string, int>("_LOSTcount", _LOSTcount);

        // SAVE numbers the slots 0 to count - 1. Each slot's key comes from "_placement{i}_first",
        // and PlacementData.LOAD(i) reads the rest under the same number.
        int loadCount = _MyPrefs.GetInt("S_placement", 0);
        // Clearing first means a second LOAD starts empty, so Add does not meet keys left from an
        // earlier load.
        _placement.Clear();
        for (int i = 0; i < loadCount; ++i)
        {
            int key = _MyPrefs.GetInt("_placement" + i + "_first", 0);
            PlacementData pd = new PlacementData();
            pd.LOAD(i);
            _placement.Add(key, pd);
        }

        // 通常フードくんは一つだけはいたはず
        PlacementData foodSlot = getPlacement(0);
        if (!foodSlot.getAppend())
        {
            foodSlot.AppendON();
            foodSlot._actorId = 0;
            foodSlot._anime = 0;
            foodSlot._animeTimer = 0;
            foodSlot._catchState = 0;
            foodSlot._lastChkTimer = 0;
            foodSlot._lostId = 0;
            foodSlot._spriteName = "food01_1";
            foodSlot._timerId = 0;
            foodSlot._waitTimer = 0;
        }

        // A first run defaults to the current time; SAVE then stores it, so later loads keep that
        // first value.
        _firstTime = _MyPrefs.GetLong("_firstTime", Utility.currentTimeSeconds());
        _todaySealCheckTimer = _MyPrefs.GetLong("_todaySealCheckTimer", 0L);
        _todaySeal = _MyPrefs.GetInt("_todaySeal", 0);
        _bootCountCheckTimer = _MyPrefs.GetLong("_bootCountCheckTimer", 0L);
        _todayBootCount = _MyPrefs.GetInt("_todayBootCount", 0);
        _maxBootCount = _MyPrefs.GetInt("_maxBootCount", 0);
        _imobileAdClickCount = _MyPrefs.GetInt("_imobileAdClickCount", 0);
        _ADGAdClickCount = _MyPrefs.GetInt("_ADGAdClickCount", 0);
        _NendAdClickCount = _MyPrefs.GetInt("_NendAdClickCount", 0);
        _VideoAdPlayCount = _MyPrefs.GetInt("_VideoAdPlayCount", 0);



        // Set last; this unlocks SAVE.
        _isLoad = true;
	}

    // ---
	public void SAVE(bool force)
	{
        // Nothing is written before LOAD, so stored data is never overwritten with the field
        // initial values.
        if (!_isLoad) return;

		// プレファレンスに保存
		_MyPrefs.SetFloat("_FoodPage", _FoodPage);
		_MyPrefs.SetFloat("_ItemPage", _ItemPage);
		_MyPrefs.SetFloat("_ZukanPage", _ZukanPage);
		_MyPrefs.SetInt("_seal", _seal);
        _MyPrefs.SetInt("_addSeal", _addSeal);
		_MyPrefs.SetFloat("_bgmVolume", _bgmVolume);
		_MyPrefs.SetFloat("_seVolume", _seVolume);
		_MyPrefs.SetInt("_albumIndex", _albumIndex);
		_MyPrefs.SetInt("_wantHelp", _wantHelp ? 1 : 0);
		_MyPrefs.SetString("_backgroundName", _backgroundName);
		_MyPrefs.SetInt("_QueenCount", _QueenCount);

		_MyPrefs.SetDictionary<string, bool>("_ITEMhave", _ITEMhave);
		_MyPrefs.SetDictionary<string, bool>("_ACTORhave", _ACTORhave);
		_MyPrefs.SetDictionary<string, int>("_ACTORcomeCount", _ACTORcomeCount);
		_MyPrefs.SetDictionary<string, int>("_ACTORmoreplayCount", _ACTORmoreplayCount);
		_MyPrefs.SetDictionary<string, bool>("_LOSThave", _LOSThave);
		_MyPrefs.SetDictionary<string, int>("_LOSTcount", _LOSTcount);

        int savecount = 0;
        // Writes the slot count first; entries are then numbered in enumeration order, apart from
        // their keys. Example: slots {0, 5} give _placement0_first = 0 and _placement1_first = 5.
        _MyPrefs.SetInt("S_placement", _placement.Count);
        foreach (KeyValuePair<int, PlacementData> kvp in _placement)
        {
            _MyPrefs.SetInt("_placement" + savecount + "_first", kvp.Key);
            kvp.Value.SAVE(savecount);
            ++savecount;
        }

        _MyPrefs.setLong("_firstTime", _firstTime);
        _MyPrefs.setLong("_todaySealCheckTimer", _todaySealCheckTimer);
        _MyPrefs.SetInt("_todaySeal", _todaySeal);
        _MyPrefs.setLong("_bootCountCheckTimer", _bootCountCheckTimer);
        _MyPrefs.SetInt("_todayBootCount", _todayBootCount);
        _MyPrefs.SetInt("_maxBootCount", _maxBootCount);
        _MyPrefs.SetInt("_imobileAdClickCount", _imobileAdClickCount);
        _MyPrefs.SetInt("_ADGAdClickCount", _ADGAdClickCount);
        _MyPrefs.SetInt("_NendAdClickCount", _NendAdClickCount);

        _MyPrefs.SetInt("_VideoAdPlayCount", _VideoAdPlayCount);

        _MyPrefs.save(force);
	}
}
