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
		// The cache key is the name alone, so the same name in two folders returns whichever
		// sprite was loaded first.
		if (_cacheTex.TryGetValue(name, out temp))
		{
			return temp;
		}
		Sprite atlas = BUF.Instance.Load(folder, name);
		// A failed load is not cached, so the next call for that name tries loading again.
		if (null != atlas)
		{
			_cacheTex.Add(name, atlas);
			return atlas;
		}
		return null;
	}
}
