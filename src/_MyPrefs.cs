/*
 * Keeps settings as strings in an in-memory map and stores the whole map as one Base64 string
 * under the PlayerPrefs key "data". Typed setters and getters save values as text under keys with
 * a type prefix such as "[int]", so one name used with two types keeps two entries. Dictionaries
 * are flattened into "key=value," text, with '=' and ',' replaced by marker strings, and then
 * Base64-encoded. save writes nothing until load has run, and load replaces the map, so values set
 * before load are lost.
 */
using UnityEngine;
using System;
using System.ComponentModel;
using System.Collections.Generic;

public class _MyPrefs
{
	/// <summary>
	/// These markers take the place of ',' and '=' inside keys and values, so that those characters
	/// do not split the encoded text.
	/// </summary>
	static string COMMA_TAG = "-*COMMA*-";
	static string EQULE_TAG = "-*EQULE*-";
	static private Dictionary<string, string> _buf = new Dictionary<string, string>();
	static bool _isLoad = false;
	static long _lastTimer = 0;

	/// <summary>
	/// The text is encoded as UTF-8 and then as Base64. Any exception, such as a null argument,
	/// returns an empty string.
	/// </summary>
	static private string enc(string data)
	{
		try
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes(data);
			var base64Text = Convert.ToBase64String(bytes);
			return base64Text;
		}
		catch (System.Exception)
		{
			return string.Empty;
		}
	}
	/// <summary>
	/// Input that is null or not valid Base64 gives an empty string instead of throwing.
	/// </summary>
	static public string dec(string base64Text)
	{
		try
		{
			var bytes = Convert.FromBase64String(base64Text);
			var data = System.Text.Encoding.UTF8.GetString(bytes);
			if (data.Length <= 0)
			{
				return string.Empty;
			}
			return data;
		}
		catch (System.Exception)
		{
			return string.Empty;
		}
	}
	/// <summary>
	/// Example: {"a":"x=1"} becomes "a=x-*EQULE*-1," before it is Base64-encoded. The trailing
	/// comma leaves an empty last piece, which decDictionary skips.
	/// </summary>
	static private string encDictionary<T1, T2>(Dictionary<T1, T2> buffer)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (var pair in buffer)
		{
			var k1 = pair.Key.ToString().Replace("=", EQULE_TAG).Replace(",", COMMA_TAG);
			var k2 = pair.Value.ToString().Replace("=", EQULE_TAG).Replace(",", COMMA_TAG);
			sb.Append(k1);
			sb.Append("=");
			sb.Append(k2);
			sb.Append(",");
		}
		var str = enc(sb.ToString());
		return str;
	}
	static private Dictionary<T1, T2> decDictionary<T1, T2>(string base64Text)
	{
		Dictionary<T1, T2> dic = new Dictionary<T1, T2>();

		TypeConverter toType1 = TypeDescriptor.GetConverter(typeof(T1));
		if(null == toType1)
		{
			throw (new System.Exception("type1 Error"));
		}
		TypeConverter toType2 = TypeDescriptor.GetConverter(typeof(T2));
		if(null == toType2)
		{
			throw (new System.Exception("type2 Error"));
		}

		string text = dec(base64Text);
		string[] pairs = text.Split(',');
		foreach (string pair in pairs)
		{
			// Pieces that do not split into exactly two parts are skipped. This covers the empty
			// trailing piece and the empty text that dec returns on failure, so both give an empty
			// map.
			string[] token = pair.Split('=');
			if (token.Length != 2)
			{
				continue;
			}
			string key = token[0].Replace(EQULE_TAG, "=").Replace(COMMA_TAG, ",");
			string val = token[1].Replace(EQULE_TAG, "=").Replace(COMMA_TAG, ",");
			// ConvertFromString throws when the text does not fit the type, and Add throws if two
			// pieces have the same key.
			T1 newKey = (T1)toType1.ConvertFromString(key);
			T2 newVal = (T2)toType2.ConvertFromString(val); 
			dic.Add(newKey, newVal);
		}
		return dic;
	}
	static public void SetString(string key, string value)
	{
		string oldvalue = string.Empty;
		if (_buf.TryGetValue(key, out oldvalue))
		{
			_buf[key] = value;
		}
		else
		{
			_buf.Add(key, value);
		}
	}
	static public void SetInt(string key, int value)
	{
		string key2 = "[int]" + key;
		SetString(key2, value.ToString());
	}
	static public void setLong(string key, long value)
	{
		string key2 = "[long]" + key;
		SetString(key2, value.ToString());
	}
	static public void SetFloat(string key, float value)
	{
		string key2 = "[float]" + key;
		// SetFloat and GetFloat both use the current culture's number format, so the text reads
		// back correctly only under that culture.
		SetString(key2, value.ToString());
	}
	static public void SetDictionary<T1, T2> (string key, Dictionary<T1, T2> dic)
	{
		string text = encDictionary<T1, T2>(dic);
		SetString ("[dic]" + key, text);
	}

	// get
	static public string GetString(string key, string value)
	{
		string value2 = string.Empty;
		if (_buf.TryGetValue(key, out value2))
		{
			return value2;
		}
		return value;
	}
	static public int GetInt(string key, int value)
	{
		string key2 = "[int]" + key;
		string value2 = GetString(key2, value.ToString());
		int retValue = 0;
		// The default is stored as text and then parsed. Stored text that does not parse gives 0,
		// not the default: "abc" returns 0.
		int.TryParse(value2, out retValue);
		return retValue;
	}
	static public long GetLong(string key, long value)
	{
		string key2 = "[long]" + key;
		string value2 = GetString(key2, value.ToString());
		long retValue = 0;
		long.TryParse(value2, out retValue);
		return retValue;
	}
	static public float GetFloat(string key, float value)
	{
		string key2 = "[float]" + key;
		string value2 = GetString(key2, value.ToString());
		float retValue = 0;
		float.TryParse(value2, out retValue);
		return retValue;
	}
	/// <summary>
	/// Merges the stored pairs into the caller's dictionary: matching keys are overwritten, new
	/// keys are added, and the caller's other keys are kept. A missing key leaves the dictionary
	/// unchanged.
	/// </summary>
	static public void GetDictionary<T1, T2>(string key, Dictionary<T1, T2> dic)
	{
		string text = GetString("[dic]" + key, string.Empty);
		var newDic = decDictionary<T1, T2>(text);
		foreach (var pair in newDic)
		{
			T2 val;
			if (dic.TryGetValue(pair.Key, out val))
			{
				dic[pair.Key] = pair.Value;
			}
			else {
				dic.Add(pair.Key, pair.Value);
			}
		}
    }

	static public void save(bool force)
	{
		if (!_isLoad)
		{
			return;
		}
		Debug.Log("doSAVE");
		// Entries with the "[dic]" prefix are already Base64 text, and here they are encoded again
		// together with the whole map.
		var text = encDictionary<string, string>(_buf);
		PlayerPrefs.SetString("data", text);
		PlayerPrefs.Save();
	}
	static public void load()
	{
		Debug.Log("doLOAD");
		string text = PlayerPrefs.GetString("data", string.Empty);
		_buf = decDictionary<string, string>(text);
		_isLoad = true;
	}
}
