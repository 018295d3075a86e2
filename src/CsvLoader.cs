/*
 * Reads a CSV text asset from Resources and splits it into rows of comma-separated fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class _CsvLoader
{
	/// <summary>
	/// Cuts the path at its first dot, so "data/actor.csv" loads the Resources asset "data/actor";
	/// a missing asset makes .text throw, which is logged and turned into null.
	/// </summary>
	private static string LoadTextFile(string filePath)
	{
		try {
			Debug.Log( Application.dataPath + "/" + filePath);

			string csvText = string.Empty;
			string[] tagname=filePath.Split ('.');
			Debug.Log(tagname[0]);

			TextAsset textAssets=Resources.Load<TextAsset>(tagname[0]);
			csvText = textAssets.text;
			return csvText;
		} catch (Exception e)
		{
			Debug.Log(e);
		}
		return null;
	}

	public static List<List<string>> Load(string filePath)
	{
		string csvText = LoadTextFile(filePath);
		if (csvText == null)
		{
			return null;
		}
		
		// 改行で分割
		csvText = csvText.Trim().Replace("\r", "") + "\n";	// 末尾に改行を必ず付けるようにした
		List<string> csvLines = csvText.Split('\n').ToList();
		
		// 分割した結果をリストに入れる
		List<List<string>> csvList = new List<List<string>>();
		foreach (string line in csvLines)
		{
			// Empty lines and one-character lines are skipped, including the empty piece after the
			// added final newline.
			if (line == null || line.Length <= 1)
			{
				continue;
			}
			csvList.Add(ParseLine(line));
		}
		
		return csvList;
	}
	
	private static List<string> ParseLine(string line)
	{
		List<string> retList = new List<string>();

		// Plain split with no quote handling: "1,a,b" gives three fields, and a comma inside
		// quotes still splits.
		string[] vals=line.Split(',');
		for(int i=0;i<vals.Length;i++){
			retList.Add(vals[i]);
		}
		return retList;
	}

}

public class _DataCsv {

	public	_DataCsv(){
	}
}
