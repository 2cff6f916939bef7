/*
 * Runs the preloader logo as a state machine, driven by the soft-update handler registered on
 * enable. The states wait, fade the logo in, hold, fade it out, pass through four single-frame
 * states, then wait and change to the title screen. Enabling starts at state 2, so the sequence
 * goes from the hold straight to the fade-out.
 */
using UnityEngine;


public class PreloaderLogoAnimationsBehavior : MonoBehaviour
{		
	// time to wait after loading before first animation
	public float timeToDelayRiotFadeIn;
	public float timeToFadeRiotIn;
	public float timeToStayOnRiot;
	public float timeToFadeRiotOut;
	
	public float timeToWaitToChangeScreens;
	
	private FadeInOrOutSpriteBehavior riotLogo;
	private int currentState;
	private float currentTime;

	public bool isComplete = false;
	
	private void Awake()
	{
		riotLogo = transform.FindChild("riot logo").GetComponent<FadeInOrOutSpriteBehavior>();
	}
	
	private void OnEnable()
	{
		currentState = 2;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		Debug.Log("prefabs loaded = " + PrefabManager.instance.PercentageLoaded());
		// Each state times from its own start because currentTime resets at every state change.
		currentTime += Time.deltaTime;
		switch(currentState)
		{
			case 0:
				if(currentTime >= timeToDelayRiotFadeIn)
				{
					currentState++;
					currentTime = 0;
				}
				break;
			case 1:
				// The fade component is configured and started only while it is idle, so it is not
				// restarted on every frame of this state.
				if(!riotLogo.enabled)
				{
					riotLogo.startAlpha = 0.0f;
					riotLogo.endAlpha = 1.0f;
					riotLogo.timeToReachEndAlpha = timeToFadeRiotIn;
					riotLogo.enabled = true;
				}
				
				if(currentTime >= timeToFadeRiotIn)
				{
					currentState++;
					currentTime = 0;
				}
				break;
			case 2:
				if(currentTime >= timeToStayOnRiot)
				{
					currentState++;
					currentTime = 0;
				}
				break;
			case 3:
				if(!riotLogo.enabled)
				{
					riotLogo.startAlpha = 1.0f;
					riotLogo.endAlpha = 0.0f;
					riotLogo.timeToReachEndAlpha = timeToFadeRiotOut;
					riotLogo.enabled = true;
				}
				if(currentTime >= timeToFadeRiotOut)
				{						
					currentState++;
					currentTime = 0;
				}
				break;
			case 4:
				currentState++;
				currentTime = 0;
				break;
			case 5:
				currentState++;
				currentTime = 0;
				break;
			case 6:
				currentState++;
				currentTime = 0;
				break;
			case 7:
				currentState++;
				currentTime = 0;
				break;
			case 8:
				if(currentTime >= timeToWaitToChangeScreens)
				{
					// Disabling first unregisters the handler, so the screen change is requested
					// only once.
					enabled = false;
					ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, false);
				}
				break;
		}
	}
}
