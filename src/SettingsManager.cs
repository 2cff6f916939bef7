/*
 * On awake, sets a 60 fps target with vsync off and keeps the screen from sleeping.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

}
