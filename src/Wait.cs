/*
 * Coroutine that yields each frame until sec seconds of real time pass, independent of
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wait : MonoBehaviour {
	
	public static IEnumerator WaitForSecRealtime (float sec)
	{
		float waitTime = Time.realtimeSinceStartup + sec;
		while(Time.realtimeSinceStartup < waitTime)
			yield return null;
	}
}
