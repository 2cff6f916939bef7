/*
 * Relays the progress-warning popup's Yes and No clicks to subscribers, raising each event only
 * when it has handlers.
 */
using UnityEngine;

public class ProgressWarningPopupButtonsBehavior : MonoBehaviour
{
	public event EventHandler OnYesButton;
	public event EventHandler OnNoButton;
	public delegate void EventHandler();
	
	public void YesButtonClicked()
	{
		if(OnYesButton != null)
		{
			OnYesButton();
		}
	}
	
	public void NoButtonClicked()
	{
		if(OnNoButton != null)
		{
			OnNoButton();
		}
	}
}
