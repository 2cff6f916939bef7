/*
 * While the button is held, steps the sibling scroll bar's value in repeated jumps spaced
 * timeBetweenMovements seconds apart. OnPress sets shouldMove; SoftUpdate applies a step when
 * allowed and then counts the gap.
 */
using UnityEngine;

public class ScrollBarDownButtonBehavior : MonoBehaviour
{
	public float valuePerSecond;
	public float timeBetweenMovements;
	
	private UIScrollBar scrollBar;
	
	private bool shouldMove;
	private bool canMove;
	
	private float currentTime;
	
	private void Awake()
	{
		scrollBar = transform.parent.FindChild( "scroll bar" ).GetComponent<UIScrollBar>();
	}
	
	private void OnEnable()
	{
		shouldMove = false;
		canMove = true;

		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler( Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );
	}
	
	private void SoftUpdate( GameObject e )
	{
		if( shouldMove && canMove )
		{
			// Each step adds valuePerSecond times one frame's delta, so the jump size depends on
			// frame time rather than on the gap between steps.
			scrollBar.value += valuePerSecond * Time.deltaTime;
			canMove = false;
			currentTime = 0f;
		}
		
		// With a negative timeBetweenMovements canMove never reopens, so only one step happens per
		// enable.
		if( !canMove && timeBetweenMovements >= 0 )
		{
			currentTime += Time.deltaTime;
			if( currentTime >= timeBetweenMovements )
			{
				canMove = true;
			}
		}
	}

	private void OnPress( bool isDown )
	{
		if( isDown )
		{
			BPRSoundManager.instance.PlaySound( Constants.instance.MENU_BUTTON_CLICK_SOUND, 1 );
		}

		shouldMove = isDown;
	}
}
