/*
 * Arrow button that slides the title screen sidebar in and out. Awake walks up from the button to
 * the sidebar and title screen and caches their tweens and the retract hit box by child name. Each
 * click plays all six tweens forward when the bar is in and backward when it is out, then flips
 * sidebarIsOut.
 */
using UnityEngine;

public class TitleScreenSideBarArrowButtonBehavior : MonoBehaviour {

	[HideInInspector] 
	public bool sidebarIsOut;

	private TweenAnchors titleAnchorTween;
	private TweenScale titleScaleTween;
	private TweenAnchors sidebarTween;
	private TweenRotation arrowRotateTween;

	private TweenAnchors playButtonTween;
	private TweenAnchors infiniteButtonTween;
	/// <summary>
	/// Enabled only while the sidebar is out.
	/// </summary>
	private BoxCollider otherAreaHitBox;

	void Awake()
	{
		Transform myTransform = transform;
		Transform sideBarTransform = myTransform.parent;
		Transform titleScreenTransform = sideBarTransform.parent;
		Transform titleTransform = titleScreenTransform.FindChild ("title");


		titleAnchorTween = titleTransform.GetComponent<TweenAnchors>();
		titleScaleTween = titleTransform.GetComponent<TweenScale>();
		sidebarTween = sideBarTransform.GetComponent<TweenAnchors>();

		Transform arrowTransform = myTransform.FindChild ("symbol");
		arrowRotateTween = arrowTransform.GetComponent<TweenRotation>();

		playButtonTween = titleScreenTransform.FindChild ("play button").GetComponent<TweenAnchors>();
		infiniteButtonTween = titleScreenTransform.FindChild ("infinite mode button").GetComponent<TweenAnchors>();
		otherAreaHitBox = titleScreenTransform.FindChild("retract options hit box").GetComponent<BoxCollider>();
	}

	private void OnEnable()
	{
		// Every enable resets the flag to "in"; no tweens are replayed here.
		sidebarIsOut = false;
	}

	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	public void OnClick()
	{
		// The flag is read before it is flipped: with the bar in, !sidebarIsOut is true, so each
		// tween plays forward and the hit box turns on.
		titleAnchorTween.Play(!sidebarIsOut);
		titleScaleTween.Play(!sidebarIsOut);
		sidebarTween.Play(!sidebarIsOut);
		arrowRotateTween.Play(!sidebarIsOut);
		playButtonTween.Play(!sidebarIsOut);
		infiniteButtonTween.Play(!sidebarIsOut);
		otherAreaHitBox.enabled = !sidebarIsOut;

		sidebarIsOut = !sidebarIsOut;
	}
}
