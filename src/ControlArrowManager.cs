using UnityEngine;

/// <summary>
/// The control hint arrows beside the press areas of the game screen (children "up arrow" and
/// "down arrow", each a widget with a TweenAlpha). The controls fade them in whenever the player
/// takes control, until Singed has been beaten once, and out when control is taken away; disabling
/// the manager keeps them from fading in again.
/// </summary>
public class ControlArrowManager : MonoBehaviour
{
	private static ControlArrowManager mInstance;
	public static ControlArrowManager instance { get { return mInstance; } }

	public float fadeTime;

	private TweenAlpha[] arrowFades;

	private void Awake()
	{
		mInstance = this;

		arrowFades = new TweenAlpha[] { transform.Find("up arrow").GetComponent<TweenAlpha>(), transform.Find("down arrow").GetComponent<TweenAlpha>() };
		for (int i = 0; i < arrowFades.Length; i++)
		{
			arrowFades[i].GetComponent<UIWidget>().alpha = 0f;
		}
	}

	/// <summary>
	/// The arrows become visible, over fadeTime or at once.
	/// </summary>
	public void FadeArrowsIn(bool overTime)
	{
		CancelInvoke("HideArrows");
		for (int i = 0; i < arrowFades.Length; i++)
		{
			arrowFades[i].gameObject.SetActive(true);
		}
		FadeArrows(1f, overTime);
	}

	/// <summary>
	/// The arrows fade away, over fadeTime or at once; with hideWhenDone their objects are also
	/// deactivated once faded.
	/// </summary>
	public void FadeArrowsOut(bool overTime, bool hideWhenDone)
	{
		FadeArrows(0f, overTime);
		if (hideWhenDone)
		{
			Invoke("HideArrows", overTime ? fadeTime : 0f);
		}
	}

	private void FadeArrows(float alpha, bool overTime)
	{
		for (int i = 0; i < arrowFades.Length; i++)
		{
			arrowFades[i].from = arrowFades[i].GetComponent<UIWidget>().alpha;
			arrowFades[i].to = alpha;
			arrowFades[i].duration = overTime ? fadeTime : 0f;
			arrowFades[i].ResetToBeginning();
			arrowFades[i].PlayForward();
		}
	}

	private void HideArrows()
	{
		for (int i = 0; i < arrowFades.Length; i++)
		{
			arrowFades[i].gameObject.SetActive(false);
		}
	}
}
