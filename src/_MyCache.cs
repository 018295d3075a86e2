using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that maps sprite names to loaded sprites so repeated lookups skip
/// loading.
/// </summary>
public class _MyCache : ScriptableObject
{
	private static _MyCache _instance;
	Dictionary<string, Sprite> _cacheTex = new Dictionary<string, Sprite>();
	public static _MyCache Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = _MyCache.CreateInstance<_MyCache>();
			}
			return _instance;
		}
	}

	public Sprite searchTexture(string folder, string name)
	{
		Sprite temp = null;
		// The cache key is the folder and the name, so the same name in two folders keeps two
		// sprites.
		string key = folder + "/" + name;
		if (_cacheTex.TryGetValue(key, out temp))
		{
			return temp;
		}
		Sprite atlas = BUF.Instance.Load(folder, name);
		// A failed load is not cached, so the next call for that name tries loading again.
		if (null != atlas)
		{
			_cacheTex.Add(key, atlas);
			return atlas;
		}
		return null;
	}
}
