/*
 * Draws immediate-mode GUI buttons, each sending a sample call to AdtechStudioPlugin: launching,
 * setting an object, and send with no value, a string, booleans, integers, a string array and a
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdtechStudio : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, and GUI.Button returns true only in the pass that
	/// handles the click. Buttons are 50 pixels tall, stacked from y 50 in steps of 50 with 10
	/// pixel side margins.
	/// </summary>
	void OnGUI()
	{

		if( GUI.Button(new Rect(10, 50, Screen.width - 20, 50), "launchIfNeeded") )
		{
			AdtechStudioPlugin.launchIfNeeded();
		}

		if( GUI.Button(new Rect(10, 100, Screen.width - 20, 50), "setObject") )
		{
			Debug.Log("AdtechStudioPlugin.setObject()");
			AdtechStudioPlugin.setObject("dmid", "your_application_dmid");
		}

		if( GUI.Button(new Rect(10, 150, Screen.width - 20, 50), "sendNoParam") )
		{
			Debug.Log("AdtechStudioPlugin.send()");
			AdtechStudioPlugin.send("nonparam");
		}
		
		if( GUI.Button(new Rect(10, 200, Screen.width - 20, 50), "send") )
		{
			AdtechStudioPlugin.send("sendparam", "SEND");
		}
		
		if( GUI.Button(new Rect(10, 250, Screen.width - 20, 50), "sendBool") )
		{
			AdtechStudioPlugin.send("sendbool", true);
			AdtechStudioPlugin.send("sendbool", false);
		}
		
		if( GUI.Button(new Rect(10, 300, Screen.width - 20, 50), "sendInt") )
		{
			AdtechStudioPlugin.send("sendint", 100);
			AdtechStudioPlugin.send("sendint", -100);
		}
		
		if( GUI.Button(new Rect(10, 350, Screen.width - 20, 50), "sendNSArray") )
		{
			string[] array = { "hoge", "foo", "bar" };
			AdtechStudioPlugin.send("sendarray", array);
		}
		
		if( GUI.Button(new Rect(10, 400, Screen.width - 20, 50), "sendNSDictionary") )
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			 
			dictionary.Add("K1","V1");
			dictionary.Add("K2","V2");
			dictionary.Add("K3","V3");

			AdtechStudioPlugin.send("senddictionary", dictionary);
		}
	}
}
