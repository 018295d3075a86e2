/*
 * Caches sprites assigned in the inspector in five name-keyed dictionaries, reached through the
 * component on the object named CACHE. Awake sorts each array by sprite name and indexes it; Load
 * and LoadAll pick a dictionary by category key.
 */
using UnityEngine;
using System.Collections.Generic;
public class BUF : MonoBehaviour {
	public Sprite[] chara;
	public Sprite[] item;
	public Sprite[] food;
	public Sprite[] park;
	public Sprite[] icon;
	private Dictionary<string,Sprite> _chara=new Dictionary<string, Sprite> ();
	private Dictionary<string,Sprite> _item=new Dictionary<string, Sprite> ();
	private Dictionary<string,Sprite> _food=new Dictionary<string, Sprite> ();
	private Dictionary<string,Sprite> _park=new Dictionary<string, Sprite> ();
	private Dictionary<string,Sprite> _icon=new Dictionary<string, Sprite> ();

	private static BUF _instance = null;

	/// <summary>
	/// Dictionary.Add throws on a repeated sprite name within one category, which stops the rest of
	/// Awake.
	/// </summary>
	void Awake() {
		System.Array.Sort(chara, (A, B) => A.name.CompareTo(B.name));
		System.Array.Sort(item , (A, B) => A.name.CompareTo(B.name));
		System.Array.Sort(food , (A, B) => A.name.CompareTo(B.name));
		System.Array.Sort(park , (A, B) => A.name.CompareTo(B.name));
		System.Array.Sort(icon , (A, B) => A.name.CompareTo(B.name));
		foreach(Sprite tex in chara){
			_chara.Add(tex.name, tex);
		}
		foreach(Sprite tex in item){
			_item.Add(tex.name, tex);
		}
		foreach(Sprite tex in food){
			_food.Add(tex.name, tex);
		}
		foreach(Sprite tex in park){
			_park.Add(tex.name, tex);
		}
		foreach(Sprite tex in icon){
			_icon.Add(tex.name, tex);
		}
	}

	/// <summary>
	/// Found lazily on first access, so the CACHE object must exist in the loaded scene by then.
	/// </summary>
	public static BUF Instance {
		get {
			if(null!=_instance){
				return _instance;
			}
			GameObject o=GameObject.Find("CACHE");
			BUF script=o.GetComponent<BUF>();
			_instance = script;
			return _instance;
		}
	}

	/// <summary>
	/// Any key other than item, food, park or icon selects the character sprites.
	/// </summary>
	private Dictionary <string,Sprite> lists(string key){
		if(key.Equals("item")){
			return _item;
		}
		if(key.Equals("food")){
			return _food;
		}
		if(key.Equals("park")){
			return _park;
		}
		if(key.Equals("icon")){
			return _icon;
		}
		return _chara;
	}

	/// <summary>
	/// Returns null when the name is not in the category.
	/// </summary>
	public Sprite Load(string key,string name){
		Dictionary <string,Sprite> list=lists(key);
		Sprite sprite;
		list.TryGetValue(name,out sprite);
		return sprite;
	}

	/// <summary>
	/// Returns the cache's own dictionary, so changes made by callers affect later lookups.
	/// </summary>
	public Dictionary <string,Sprite> LoadAll(string key){
		Dictionary <string,Sprite> list=lists(key);
		return list;
	}
}
