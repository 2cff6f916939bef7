/*
 * Plays the click sound on press. On click it hides the map and enables itself, which registers a
 * soft-update handler. Each tick that handler looks for the "wrapper" object; once it is found, it
 * centers on the current champion and disables itself.
 */
using UnityEngine;

public class SetupScreenBottomBarCharacterButtonBehavior : MonoBehaviour
{
	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	private void OnClick()
	{
		SetupScreenWindowManager.showMap = false;
		enabled = true;
	}
	
	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		GameObject wrapper = GameObject.Find("wrapper");

		if(wrapper != null)
		{
			
			wrapper.GetComponent<SetupScreenMoveCharacterWindowsBehavior>().CenterOnWindow(ChampionManager.instance.currentBaseChampion);
			enabled = false;
		}
	}
}
