/*
 * Fills an actor row: column 0 is the id, 1 the name, 2 the info.
 */
using UnityEngine;
using System.Collections.Generic;

public class _CsvActor : _CsvBase {
	public string		name;
	public string		info;

	public override void initalize(List<string> dic){
		_id=getInt(dic,0);
		name=getString(dic,1);
		info=getString(dic,2);
	}
}
