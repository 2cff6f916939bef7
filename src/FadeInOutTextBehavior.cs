/*
 * Loops a label's alpha forever: fade in to full, hold for pauseTime seconds, fade out to zero,
 * then reset the hold timer and fade in again. SoftUpdate drives this cycle while it is
 * subscribed, from OnEnable until OnDisable.
 */
using UnityEngine;

public class FadeInOutTextBehavior : MonoBehaviour
{
	public float fadeInSpeed;
	public float fadeOutSpeed;
	public float pauseTime;
	
	private float currentPauseTime;
	
	private UILabel sprite;
	
	private bool fadingIn;
	
	private void OnEnable()
	{
		sprite = GetComponent< UILabel >();
		
		fadingIn = true;
		currentPauseTime = pauseTime;

		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
		
	}
	
	private void SoftUpdate( GameObject dispatcher )
	{
		if( fadingIn )
		{
			if( sprite.color.a < 1f )
			{
				// fadeInSpeed is added once per call and not scaled by Time.deltaTime, so the fade
				// length depends on how often SoftUpdate runs.
				sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + fadeInSpeed );
			}
			
			if( sprite.color.a >= 1f )
			{
				sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b,  1f );
				fadingIn = false;
			}
		}
		else
		{
			if( currentPauseTime > 0f )
			{
				// Only the hold uses real time; the fade-out below again steps by a fixed amount
				// per call.
				currentPauseTime -= Time.deltaTime;
			}
			else
			{
				if( sprite.color.a > 0f )
				{
					sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - fadeOutSpeed );
				}
				
				if( sprite.color.a <= 0f )
				{
					sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b,  0f );
					fadingIn = true;
					currentPauseTime = pauseTime;
				}
			}
		}
	}
}
