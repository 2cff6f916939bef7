using UnityEngine;

/** 
 * Helper class to create a singleton 
 * allowing non-MonoBehaviours to spawn
 * Coroutines.
 */
public class CoroutineUtil : MonoBehaviour
{
	private static CoroutineUtil _instance;
	
	public static CoroutineUtil Instance
	{
		get
		{
			if (_instance == null)
			{
				// Created on first access, hidden, and kept across scene loads, so coroutines keep
				// running through screen changes.
				_instance = new GameObject("YieldUtil", typeof(CoroutineUtil)).GetComponent<CoroutineUtil>();
				_instance.gameObject.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(_instance.gameObject);
			}
			
			return _instance;
		}
	}
}
