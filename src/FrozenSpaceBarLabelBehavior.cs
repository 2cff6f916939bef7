/*
 * Keeps this label aligned with its parent's space bar animation: on each soft update the label's
 * local y is set from the parent animator's current frame, while x and z are left unchanged.
 */
using UnityEngine;

public class FrozenSpaceBarLabelBehavior : MonoBehaviour
{
	private Transform myTransform;
	
	private tk2dSpriteAnimator spaceBarAnimator;
	
	void Awake()
	{
		myTransform = transform;
		
		spaceBarAnimator = myTransform.parent.GetComponent<tk2dSpriteAnimator>();
	}
	
	void OnEnable()
	{
		//make sure we register our events
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		//make sure we un-register our events
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		// Frames 0 to 5 give 4, frame 6 gives -4, frame 7 gives -34, and any other frame falls
		// back to 0.
		float yPos = 0f;
		
		switch (spaceBarAnimator.CurrentFrame)
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				yPos = 4f;
				break;
			case 6:
				yPos = -4f;
				break;
			case 7:
				yPos = -34f;
				break;
		}
		
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, yPos, myTransform.localPosition.z);
	}
}
