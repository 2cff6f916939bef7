/*
 * Plays the click sound on press. On click it hides the map and enables itself, starting a
 * soft-update poll that waits for the "items" object. It then opens the popup for the first or
 * second upgrade and disables itself.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class SetupScreenBottomBarItemButtonBehavior : MonoBehaviour
{
	public bool isUpgradeTwo;
	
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
		GameObject itemContainer = GameObject.Find("items");
		
		if(itemContainer != null)
		{
			Enums.UpgradeNames curUpgradedItem = !isUpgradeTwo ? UpgradeManager.instance.upgradeOne : UpgradeManager.instance.upgradeTwo;
			// The regex puts a space before every capital except the first, so an enum name like
			// SpeedBoots becomes "speed boots".
			string curUpgradedItemName = Regex.Replace(curUpgradedItem.ToString(), "(?!^)([A-Z])", " $1").ToLower();
			itemContainer.GetComponent<SetupScreenSetUpItemButtonsBehavior>().DisplayPopup(curUpgradedItem, curUpgradedItemName, true);
			enabled = false;
		}
	}
}
