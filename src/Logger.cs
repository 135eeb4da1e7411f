/*
 * Static wrappers that pass messages to Unity's log, warning and error output only while
 * isDebugging is true.
 */
using UnityEngine;

public class Logger 
{
	public static bool isDebugging = true;

	public static void D(string msg){
		if(isDebugging){
			Debug.Log(msg);
		}
	}

	public static void W(string msg){
		if(isDebugging){
			Debug.LogWarning(msg);
		}
	}

	public static void E(string msg){
		if(isDebugging){
			Debug.LogError(msg);
		}
	}
}
