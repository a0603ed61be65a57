using UnityEngine;

/// <summary>
/// Static logging entry point; the optional tag defaults to empty.
/// </summary>
public class Logger : MonoBehaviour
{
	static string TAG = "WelleNor";
	
	/// <summary>
	/// The message is accepted and the body does nothing with it.
	/// </summary>
	public static void Log(string msg, string tag = "")
	{	
	}
}
