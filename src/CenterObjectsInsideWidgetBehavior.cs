/*
 * Keeps a row of child widgets centred by shifting every child by half of any change in their
 * combined width. OnEnable caches the children and their widgets and records the starting total
 * width. SoftUpdate runs on both the late soft-update and late soft-pause events and compares the
 * new total against the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CenterObjectsInsideWidgetBehavior : MonoBehaviour
{
	private List< Transform > objects;
	private List< UIWidget > widgets;
	private List< float > previousXValues;

	private float previousWidth;

	private void OnEnable()
	{
		objects = new List< Transform >();
		widgets = new List< UIWidget >();
		for( int i = 0; i < transform.childCount; i++ )
		{
			Transform child = transform.GetChild(i);
			objects.Add( child );
			widgets.Add( child.GetComponent<UIWidget>() );
		}

		previousWidth = 0f;
		for( int i = 0; i < widgets.Count; i++ )
		{
			previousWidth += widgets[i].width;
		}

		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );	
		// Subscribing to the pause event as well keeps the row centred while the game is
		// soft-paused.
		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.LateSoftPause, new SoftPauseScript.EventHandler( SoftUpdate ) );	
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
		SoftPauseScript.instance.RemoveFromHandler( Enums.UpdateType.LateSoftPause, new SoftPauseScript.EventHandler( SoftUpdate ) );	
	}
	
	private void SoftUpdate( GameObject dispatcher )
	{
		float currentWidth = 0f;
		for( int i = 0; i < widgets.Count; i++ )
		{
			currentWidth += widgets[i].width;
		}

		if( currentWidth != previousWidth )
		{
			if( objects != null && objects.Count > 0 )
			{
				for( int i = 0; i < objects.Count; i++ )
				{
					if( objects[i] != null )
					{
						// Example: if the total width grows from 100 to 140, each child moves 20
						// units left, so the row grows equally on both sides.
						objects[i].localPosition = new Vector3( objects[i].localPosition.x - (currentWidth-previousWidth)/2, objects[i].localPosition.y, objects[i].localPosition.z );
					}
				}
			}
		}

		previousWidth = currentWidth;
	}
}
