/*
 * Debug panel that binds four toggles to the static DebugData flags. It also offers a reset of
 * saved data. Start copies the current flags into the toggles. Each change handler then writes the
 * toggle's value back to its flag and rewrites the label under that toggle. VersionLabel is
 * assigned but never read here.
 */
using UnityEngine;

public class DebugPanelBehavior : MonoBehaviour
{
	public UIToggle SkipToBossToggle;
	public UIToggle UnlockLevelsToggle;
	public UIToggle UnlockChampsToggle;
	public UIToggle UnlockItemsToggle;
	public UILabel VersionLabel;	

	// Use this for initialization
	void Start ()
	{
		// Start only sets the toggle states. Label text is written only by the change handlers, so
		// labels keep their scene text until a toggle changes.
		SkipToBossToggle.value = DebugData.SkipToBoss;
		UnlockLevelsToggle.value = DebugData.AreLevelsUnlocked;
		UnlockChampsToggle.value = DebugData.AreChampsUnlocked;
		UnlockItemsToggle.value = DebugData.AreItemsUnlocked;
	}
	
	public void OnResetDataClick ()
	{
		DebugData.ResetData();
	}
	
	public void OnSkipToBossToggleChange()
	{			
		// Uses the first UILabel found under the toggle. If the toggle has none, the text
		// assignment below throws.
		UILabel skipToBossToggleLabel = SkipToBossToggle.GetComponentInChildren<UILabel>();
		// The label reads "Skip to Boss: On" or "Skip to Boss: Off". The other three toggles show
		// just "Unlocked" or "Locked".
		string newText = "Skip to Boss: ";
	
		if (SkipToBossToggle.value == true) 
		{
			newText += "On";			
			DebugData.SkipToBoss = true;
		}		
		else
		{
			newText += "Off";			
			DebugData.SkipToBoss = false;
		}
		skipToBossToggleLabel.text = newText;		
	}
	
	public void OnUnlockLevelsToggleChange()
	{			
		UILabel unlockLevelsToggleLabel = UnlockLevelsToggle.GetComponentInChildren<UILabel>();
		string newText = "";
	
		if (UnlockLevelsToggle.value == true) 
		{
			newText = "Unlocked";			
			DebugData.AreLevelsUnlocked = true;
		}		
		else
		{
			newText = "Locked";
			DebugData.AreLevelsUnlocked = false;
		}
		unlockLevelsToggleLabel.text = newText;		
	}
	
	public void OnUnlockChampsToggleChange()
	{			
		UILabel unlockChampsToggleLabel = UnlockChampsToggle.GetComponentInChildren<UILabel>();
		string newText = "";
	
		if (UnlockChampsToggle.value == true) 
		{
			newText = "Unlocked";			
			DebugData.AreChampsUnlocked = true;
		}		
		else
		{
			newText = "Locked";			
			DebugData.AreChampsUnlocked = false;
		}
		unlockChampsToggleLabel.text = newText;		
	}
	
		
	public void OnUnlockItemsToggleChange()
	{			
		UILabel UnlockItemsToggleLabel = UnlockItemsToggle.GetComponentInChildren<UILabel>();
		string newText = "";
	
		if (UnlockItemsToggle.value == true) 
		{
			newText = "Unlocked";			
			DebugData.AreItemsUnlocked = true;
		}		
		else
		{
			newText = "Locked";
			DebugData.AreItemsUnlocked = false;
		}
		UnlockItemsToggleLabel.text = newText;		
	}
}
