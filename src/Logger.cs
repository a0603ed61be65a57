using UnityEngine;

/// <summary>
/// Static logging entry point; the optional tag defaults to empty.
/// </summary>
public class Logger : MonoBehaviour
{
	static string TAG = "WelleNor";
	
	/// <summary>
	/// Writes the message through Debug.Log behind the fixed tag and the optional one.
	/// </summary>
	public static void Log(string msg, string tag = "")
	{	
		Debug.Log(TAG + " " + tag + ": " + msg);
	}
}
