/*
 * Exposes, through a static instance set in Awake, how far the screen's width-to-height ratio
 * exceeds 1.5.
 */
using UnityEngine;
using System.Collections;

public class GameScreenCameraAspectRatioBehavior : MonoBehaviour {

	private static GameScreenCameraAspectRatioBehavior mInstance;

	private float _distanceToAdd;

	public static GameScreenCameraAspectRatioBehavior instance
	{
		get
		{
			return mInstance;
		}
	}

	public float distanceToAdd
	{
		get
		{
			return _distanceToAdd;
		}
	}

	void Awake () 
	{
		mInstance = this;

		CalcDistanceToAdd();
	}

	IEnumerator WaitForIOSScreenInit()
	{
		yield return new WaitForSeconds(0.5f);
		CalcDistanceToAdd();
	}



	void CalcDistanceToAdd ()
	{
		// Example: 1920x1080 gives 1.778 - 1.5 = 0.278, 1024x768 gives -0.167, and a 3:2 screen
		// gives 0.
		float aspect = (float) Screen.width / (float)Screen.height;
		_distanceToAdd = aspect - 1.5f;
		Debug.Log("Setting DistanceToAdd = "+_distanceToAdd + " for aspect = " + aspect + " and screen size: " + Screen.width + "x" + Screen.height);
	}
}
