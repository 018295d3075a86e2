using UnityEngine;

using UnityEngine.Events;

/// <summary>
/// Empty behaviour; it has no fields or logic.
/// </summary>
public class ADbunnderUnder : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
