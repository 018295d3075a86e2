/*
 * Base for CSV row types; chk accepts every row unless overridden. Numeric getters return 0 when a
 * field does not parse, and an index past the row's end throws.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// _ csv base.
/// </summary>
public abstract class _CsvBase {
	public int _id;

	public virtual bool chk(List<string> dic){
		return true;
	}

	public abstract void initalize(List<string> dic);

	protected int getInt(List<string> dic,int  index){
		string ss=getString(dic,index);
		int ret=0;
		int.TryParse(ss,out ret);
		return ret;
	}

	protected float getFloat(List<string> dic,int  index){
		string ss=getString(dic,index);
		float ret=0.0f;
		float.TryParse(ss,out ret);
		return ret;
	}

	protected string getString(List<string> dic,int  index){
		return dic[index];
	}
}
