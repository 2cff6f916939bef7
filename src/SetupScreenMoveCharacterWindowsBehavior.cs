using UnityEngine;

/// <summary>
/// Sits on "wrapper", the row of champion windows (children "blitz", "thresh", "nautilus", "urf"),
/// and slides the row so that one window is in the middle.
/// </summary>
public class SetupScreenMoveCharacterWindowsBehavior : MonoBehaviour
{
	private Transform myTransform;
	private TweenPosition slide;

	private void Awake()
	{
		myTransform = transform;
		slide = GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Slides from where the row is now to where the champion's window sits at the wrapper's
	/// parent's origin.
	/// </summary>
	public void CenterOnWindow(Enums.BasePlayableChampions champion)
	{
		Transform window = myTransform.Find(champion.ToString().ToLower());

		slide.from = myTransform.localPosition;
		slide.to = new Vector3(-window.localPosition.x, myTransform.localPosition.y, myTransform.localPosition.z);
		slide.ResetToBeginning();
		slide.PlayForward();

		BPRSoundManager.instance.PlaySound(Constants.instance.MENU_SWIPE_SOUND);
	}
}
