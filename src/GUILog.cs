/*
 * A lazily created shared instance whose Log forwards each message to Unity's Debug.Log.
 */
using UnityEngine;

public class GUILog
{
	private static GUILog _instance;
	public static GUILog instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GUILog();
			}
			return _instance;
		}
	}

	public void Log(string message)
	{
		Debug.Log(message);
	}
}
