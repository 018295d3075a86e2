/*
 * Loads a CSV into rows of T keyed by _id; a missing file leaves it empty, rows rejected by chk
 * are skipped, and for a repeated id the first row wins. getData returns null for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class _CsvContainer<T> where T : _CsvBase , new(){
	private Dictionary <int,T>      _list=new Dictionary<int, T>();
	
	public _CsvContainer (string filepath){
		List<List<string>> lines=_CsvLoader.Load(filepath);
		if(null==lines){
			return;
		}
		int total=lines.Count;
		for(int i=0;i<total;i++){
			List<string> dic=lines[i];
			T ins=new T();
			if(false==ins.chk(dic)){
				continue;
			}
			ins.initalize(dic);
			T tmp=null;
			if(_list.TryGetValue(ins._id,out tmp)){
				continue;
			}
			_list.Add(ins._id,ins);
		}
	}

	public T getData(int id) {
		T ret=null;
		_list.TryGetValue(id,out ret);
		return ret;
	}

	public int getSize() {
		return _list.Count;
	}
}
