/*
 * Moves a shield sprite forward or back in z according to which animation frame is showing. On
 * each late soft update, a sprite whose name contains changeToBackFrame sets local z to
 * backZDepth. Otherwise, a name containing changeToFrontFrame sets it to frontZDepth.
 */
using UnityEngine;
using System;

public class ChangeShieldZDepthBehavior : MonoBehaviour
{
	public int changeToBackFrame;
	public int changeToFrontFrame;
	
	public float frontZDepth;
	public float backZDepth;
	
	private tk2dSprite sprite;
	
	private Transform myTransform;
	
	private void Awake ()
	{
		this.myTransform = this.transform;
		
		this.sprite = this.GetComponent<tk2dSprite>();
	}
	
	void OnEnable ()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

    private void SoftUpdate(GameObject dispatcher)
	{
		// The frame numbers are matched as text inside the sprite name, and the back frame is
		// checked first. The z is written only when it differs from the target depth.
		if (this.sprite.CurrentSprite.name.Contains(this.changeToBackFrame.ToString()) && myTransform.localPosition.z != backZDepth)
		{
			Vector3 newPosition = this.myTransform.localPosition;
			newPosition.z = this.backZDepth;
			this.myTransform.localPosition = newPosition;
		}
		else if (this.sprite.CurrentSprite.name.Contains(this.changeToFrontFrame.ToString()) && this.myTransform.localPosition.z != this.frontZDepth)
		{
			Vector3 newPosition = this.myTransform.localPosition;
			newPosition.z = this.frontZDepth;
			this.myTransform.localPosition = newPosition;
		}
	}
}
