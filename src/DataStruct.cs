/*
 * Holds read-only tables of game data, each built once from a colon-separated text resource when
 * its class is constructed. The loader returns a dictionary with a SIZE entry and records DAT1
 * through DATn, and each record becomes a struct whose ID is its 1-based position. Lookups scan
 * the list in order and, on a miss, return a new struct with ID 0 and an empty name instead of
 * throwing, so callers should test the ID. Item records also carry three color ratios and three
 * name-to-rate tables parsed from underscore-separated fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Actor record whose constructor values are placeholders; parseCSV overwrites them field by field,
/// and sortID starts equal to ID.
/// </summary>
public struct _ACTOR_DATA {
	public int ID;
	public int sortID;
	public string name;
	public string lostName;
	public string seal;
	public string zukanText;
	public string age;
	public string ism;
	public string moreText;
	public string moreSuccess;
	public string moreFalied;
	public string nendStartText;
	public string nendEndText;
	
	public _ACTOR_DATA(int ID, string name) {
		this.ID = ID;
		this.sortID = ID;
		this.name = name;
		lostName = "lostName";
		age = "1";
		ism = "性格";
		seal = "1";
		zukanText = "zukanText";
		moreText = "moreText";
		moreSuccess = "moreSuccess";
		moreFalied = "moreFalied";
		nendStartText = string.Empty;
		nendEndText = string.Empty;
	}
}

public class _ACTOR {
	List<_ACTOR_DATA> _data = new List<_ACTOR_DATA>();
	
	public _ACTOR() {
		
		parseCSV();
	}
	
	public int size() {
		return _data.Count;
	}
	
	/*
	 * インデックスから取得
	*/
	public _ACTOR_DATA get(int id) {
		// Returns a copy of the first record with that ID, because these are structs, so changing
		// the result leaves the table unchanged.
		foreach(_ACTOR_DATA tmp in _data) {
			if (tmp.ID == id) {
				return tmp;
			}
		}
		return new _ACTOR_DATA(0, string.Empty);
	}
	
	/*
	 * 名前から取得
	*/
	public _ACTOR_DATA getWithName(string name) {
		// Matches by substring, not equality: the first actor whose name contains the argument
		// wins, and an empty argument matches the first actor.
		foreach(_ACTOR_DATA tmp in _data) {
			if ( tmp.name.IndexOf(name) != -1) {
				return tmp;
			}
		}
		return new _ACTOR_DATA(0, string.Empty);
	}

	/// <summary>
	/// Sorts a copy by ascending sortID and leaves _data in file order; List.Sort is not stable, so
	/// records with equal sortIDs may come out in either order.
	/// </summary>
	public List<_ACTOR_DATA> getSortIdList() {
		List<_ACTOR_DATA> result = new List<_ACTOR_DATA> (_data);

		result.Sort ((A, B) => {
			return  A.sortID - B.sortID;
		});

		return result;
	}
	
	
	
	/*
	 * CSVから読み込み
	*/
	void parseCSV(){
		
		Dictionary<string,string> dict1;		
		
		// A missing SIZE or DATi key throws, while a SIZE that does not parse leaves size at 0 and
		// loads nothing.
		dict1 = Utility.LoadTextFile("csv/actor.csv");
		string value0 = dict1["SIZE"];
		
		int size = 0;
		int.TryParse(value0, out size);
		
		for(int i=1;i<=size;i++) {
			
			string value = dict1["DAT"+i];
			
			// Each record needs at least 17 colon-separated fields, indices 0 to 16, or the
			// indexing below throws; fields 2 to 5 and 8 are not read.
			string[] tmp = value.Split(new char[]{':'});
			_ACTOR_DATA data1 = new _ACTOR_DATA(i, tmp[1]);
			int sortID = 0;
			int.TryParse(tmp[0], out sortID);
			data1.sortID = sortID; // 五十音でソートした時のID

			data1.lostName = tmp[6]; //ロストメッセージ
			data1.seal = tmp[7];	//シール数
			data1.zukanText = tmp[9];	//図鑑メッセージ
			data1.age = tmp[10];	//年齢
			data1.ism = tmp[11];	//性格（座右の銘）
			data1.moreText = tmp[12];	//もっと世話
			data1.moreSuccess = tmp[13];	//もっと世話（成功）
			data1.moreFalied = tmp[14];	//もっと世話（失敗）
			data1.nendStartText = tmp[15];	//ネンド開始
			data1.nendEndText = tmp[16];	//ネンド終了
			
			_data.Add(data1);
		}
	}
}





public struct _FOOD_DATA {
	public int ID;
	public string name;
	
	/// <summary>
	/// Starts at 55, but parseCSV always replaces it, with 0 when the price field does not parse.
	/// </summary>
	public int _price;
	
	public _FOOD_DATA(int ID, string name) {
		this.ID = ID;
		this.name = name;
		
		this._price = 55;
	}
}

public class _FOOD {
	List<_FOOD_DATA> _data = new List<_FOOD_DATA>();

	public _FOOD() {

		parseCSV();
	}

	/*
	 * インデックスから取得
	*/
	public _FOOD_DATA get(int id) {
		foreach(_FOOD_DATA tmp in _data) {
			if (tmp.ID == id) {
				return tmp;
			}
		}
		return new _FOOD_DATA(0, string.Empty);
	}



	/*
	 * CSVから読み込み
	*/
	void parseCSV(){

		Dictionary<string,string> dict1;		

		dict1 = Utility.LoadTextFile("csv/food.csv");
		string value0 = dict1["SIZE"];

		int size = 0;
		int.TryParse(value0, out size);

		for(int i=1;i<=size;i++) {

			string value = dict1["DAT"+i];

			string[] tmp = value.Split(new char[]{':'});
			// Only field 0, the name, and field 5, the price, are read from a food record.
			_FOOD_DATA data1 = new _FOOD_DATA(i, tmp[0]);


			int price = 0;
			int.TryParse(tmp[5], out price);
			data1._price = price;

			// 追加
			_data.Add(data1);

		}
	}
}





public struct _ITEM_DATA {
	public int ID;
	public string name;
	
	public int _price;
	public int _blueRatio;
	public int _redRatio;
	public int _goldRatio;
	
	public Dictionary<string, float> _blue;
	public Dictionary<string, float> _red;
	public Dictionary<string, float> _gold;
	
	public _ITEM_DATA(int ID, string name) {
		this.ID = ID;
		this.name = name;

		this._price = 55;
		
		this._blueRatio = 10;
		this._redRatio = 10;
		this._goldRatio = 10;
		
		this._blue = new Dictionary<string, float>();
		this._red = new Dictionary<string, float>();
		this._gold = new Dictionary<string, float>();
		
	}
	
}

public class _ITEM{
	
	List<_ITEM_DATA> _data = new List<_ITEM_DATA>();
	
	public _ITEM() {
		
		parseCSV();
	}
	
	
	/*
	 * インデックスから取得
	*/
	public _ITEM_DATA get(int id) {
		foreach(_ITEM_DATA tmp in _data) {
			if (tmp.ID == id) {
				return tmp;
			}
		}
		return new _ITEM_DATA(0, string.Empty);
	}

	/// <summary>
	/// Takes the ID from the two characters just before the first underscore, so "xx05_1" gives 5;
	/// the name needs at least two characters before an underscore, or Substring throws.
	/// Non-numeric characters there, or an ID not in the table, return the ID 0 placeholder.
	/// </summary>
	public _ITEM_DATA search(string spriteName) {

		int tmpSep = spriteName.IndexOf("_");
		string number = spriteName.Substring (tmpSep - 2, 2);
		int tmpNumber = 0;
		if (int.TryParse(number, out tmpNumber)) {

			foreach (_ITEM_DATA tmp in _data) {
				if (tmp.ID == tmpNumber) {
					return tmp;
				}

			}
		}

		return new _ITEM_DATA (0, string.Empty);
	}

	
	/*
	 * CSVから読み込み
	*/
	void parseCSV(){
		
		Dictionary<string,string> dict1;		
		
		dict1 = Utility.LoadTextFile("csv/item.csv");
		string value0 = dict1["SIZE"];
		
		int size = 0;
		int.TryParse(value0, out size);
		
		for(int i=1;i<=size;i++) {
			
			string value = dict1["DAT"+i];
			
			string[] tmp = value.Split(new char[]{':'});
			_ITEM_DATA data1 = new _ITEM_DATA(i, tmp[0]);
			
			
			int price = 0;
			
			// Ratios are reset to 0 first, replacing the constructor's 10, so a color absent from
			// field 6 ends at 0.
			data1._blueRatio = 0;
			data1._redRatio = 0;
			data1._goldRatio = 0;
			string tmpPatternColor = tmp[6];
			System.Text.RegularExpressions.Regex rg1 = new System.Text.RegularExpressions.Regex("[^0-9]");
			
			string[] tmpPatterns1 = tmpPatternColor.Split(new char[]{'_'});
			// Each piece keeps only its digits as the ratio and sets the color named by its first
			// character, so 青30_金5 gives blue 30, red 0 and gold 5. A later piece for the same
			// color overwrites an earlier one.
			foreach(string tmpPattern in tmpPatterns1) {
				string value1 = rg1.Replace(tmpPattern, string.Empty);
				int ratio = 0;
				int.TryParse(value1, out ratio);
				data1._blueRatio = tmpPattern.StartsWith("青") ? ratio : data1._blueRatio;
				data1._redRatio = tmpPattern.StartsWith("赤") ? ratio : data1._redRatio;
				data1._goldRatio = tmpPattern.StartsWith("金") ? ratio : data1._goldRatio;
				
			}
			
			
			int.TryParse(tmp[7], out price);
			data1._price = price;
			
			
			string tmpPattern1 = tmp[10];
			System.Text.RegularExpressions.Regex rg11 = new System.Text.RegularExpressions.Regex("[^0-9]");
			System.Text.RegularExpressions.Regex rg13 = new System.Text.RegularExpressions.Regex("[0-9]");
			
			string[] tmpPatterns11 = tmpPattern1.Split(new char[]{'_'});
			// Each piece splits into a key made of its non-digit characters minus % and a rate
			// made of all its digits, wherever they occur: "abc25%" gives key abc with 25, and
			// "a1b2" gives key ab with 12. Pieces made only of digits are skipped, and a key
			// repeated within one field makes Dictionary.Add throw.
			foreach(string tmpPattern in tmpPatterns11) {
				string value2 = rg13.Replace(tmpPattern, string.Empty);
				value2 = value2.Replace("%", string.Empty);
				
				string value1 = rg11.Replace(tmpPattern, string.Empty);
				int rate = 0;
				int.TryParse(value1, out rate);
				
				if (!value2.Equals(string.Empty)) {
					data1._blue.Add(value2, rate);
				}
			}
			
			// Field 12 is parsed the same way into the red table.
			string tmpPattern2 = tmp[12];
			System.Text.RegularExpressions.Regex rg21 = new System.Text.RegularExpressions.Regex("[^0-9]");
			System.Text.RegularExpressions.Regex rg23 = new System.Text.RegularExpressions.Regex("[0-9]");
			
			string[] tmpPatterns21 = tmpPattern2.Split(new char[]{'_'});
			foreach(string tmpPattern in tmpPatterns21) {
				string value2 = rg23.Replace(tmpPattern, string.Empty);
				value2 = value2.Replace("%", string.Empty);
				
				string value1 = rg21.Replace(tmpPattern, string.Empty);
				int rate = 0;
				int.TryParse(value1, out rate);
				
				if (!value2.Equals(string.Empty)) {
					data1._red.Add(value2, rate);
				}
			}
			

			
			// Field 14 is parsed the same way into the gold table.
			string tmpPattern3 = tmp[14];
			System.Text.RegularExpressions.Regex rg31 = new System.Text.RegularExpressions.Regex("[^0-9]");
			System.Text.RegularExpressions.Regex rg33 = new System.Text.RegularExpressions.Regex("[0-9]");
			
			string[] tmpPatterns31 = tmpPattern3.Split(new char[]{'_'});
			foreach(string tmpPattern in tmpPatterns31) {
				string value2 = rg33.Replace(tmpPattern, string.Empty);
				value2 = value2.Replace("%", string.Empty);
				
				string value1 = rg31.Replace(tmpPattern, string.Empty);
				int rate = 0;
				int.TryParse(value1, out rate);
				
				if (!value2.Equals(string.Empty)) {
					data1._gold.Add(value2, rate);
				}
			}
			
			
			// 追加
			_data.Add(data1);
			
		}
	}
}





public struct _PARK_DATA {
	public int ID;
	public string name;
	
	public int _price;
	
	public _PARK_DATA(int ID, string name) {
		this.ID = ID;
		this.name = name;
		
		this._price = 55;
	}
}

public class _PARK {
	List<_PARK_DATA> _data = new List<_PARK_DATA>();
	
	public _PARK() {

		parseCSV();
	}
	
	/*
	 * インデックスから取得
	*/
	public _PARK_DATA get(int id) {
		foreach(_PARK_DATA tmp in _data) {
			if (tmp.ID == id) {
				return tmp;
			}
		}
		return new _PARK_DATA(0, string.Empty);
	}
	

	/*
	 * CSVから読み込み
	*/
	void parseCSV(){
		
		Dictionary<string,string> dict1;		
		
		dict1 = Utility.LoadTextFile("csv/park.csv");
		string value0 = dict1["SIZE"];
		
		int size = 0;
		int.TryParse(value0, out size);
		
		for(int i=1;i<=size;i++) {
			
			string value = dict1["DAT"+i];
			
			string[] tmp = value.Split(new char[]{':'});
			// Only field 0, the name, and field 5, the price, are read from a park record.
			_PARK_DATA data1 = new _PARK_DATA(i, tmp[0]);
			
			
			int price = 0;
			int.TryParse(tmp[5], out price);
			data1._price = price;
			
			
			// 追加
			_data.Add(data1);
			
		}
	}
}
