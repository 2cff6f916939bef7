using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Sits on "items", the item window: one button per upgrade (named as its Enums.UpgradeNames
/// member, with a "price" UILabel child) and a "reset upgrades button". An item button opens the
/// item popup (PopupCollection.selectItemPopup: "name", "price" UILabel, "icon" UISprite, "buy
/// button", "equip one button", "equip two button", "close button"), where the upgrade is bought
/// with gold and put into slot one or two.
/// </summary>
public class SetupScreenSetUpItemButtonsBehavior : MonoBehaviour
{
	private Transform[] buttons;

	private Transform popup;
	private Enums.UpgradeNames shownItem;
	private string shownItemName;

	private void Awake()
	{
		int numUpgrades = System.Enum.GetValues(typeof(Enums.UpgradeNames)).Length;
		buttons = new Transform[numUpgrades];
		// Index 0 is None, the empty slot, which has no button.
		for (int i = 1; i < numUpgrades; i++)
		{
			buttons[i] = transform.FindChildRecursive(((Enums.UpgradeNames)i).ToString());
			UIEventListener.Get(buttons[i].gameObject).onClick += OnItemButtonClick;
		}
		UIEventListener.Get(transform.FindChildRecursive("reset upgrades button").gameObject).onClick += OnResetUpgradesButtonClick;

		popup = PopupCollection.instance.selectItemPopup.transform;
		UIEventListener.Get(popup.Find("buy button").gameObject).onClick += OnBuyButtonClick;
		UIEventListener.Get(popup.Find("equip one button").gameObject).onClick += OnEquipOneButtonClick;
		UIEventListener.Get(popup.Find("equip two button").gameObject).onClick += OnEquipTwoButtonClick;
		UIEventListener.Get(popup.Find("close button").gameObject).onClick += OnCloseButtonClick;
	}

	private void OnEnable()
	{
		UpdateButtons();
	}

	private bool IsOwned(Enums.UpgradeNames item)
	{
		return UpgradeManager.instance.hasPurchasedUpgrade[(int)item] || DebugData.AreItemsUnlocked;
	}

	/// <summary>
	/// Each button shows its price until the upgrade is owned (the debug unlock owns them all).
	/// </summary>
	private void UpdateButtons()
	{
		for (int i = 1; i < buttons.Length; i++)
		{
			buttons[i].Find("price").GetComponent<UILabel>().text = IsOwned((Enums.UpgradeNames)i) ? string.Empty : NumberFormatTool.FormattedNumber(UpgradeManager.instance.upgradePrices[i]);
		}
	}

	/// <summary>
	/// Shows (or, with show false, hides) the popup for item; itemDisplayName is the lowercased,
	/// spaced member name ("boots of mobility"), the item's text key. The empty slot has nothing to
	/// show, so the popup stays hidden for None.
	/// </summary>
	public void DisplayPopup(Enums.UpgradeNames item, string itemDisplayName, bool show)
	{
		shownItem = item;
		shownItemName = itemDisplayName;
		bool isShown = show && item != Enums.UpgradeNames.None;
		popup.gameObject.SetActive(isShown);
		if (!isShown)
		{
			return;
		}

		bool isOwned = IsOwned(item);
		popup.Find("name").GetComponent<UILabel>().text = Localization.Get(itemDisplayName);
		popup.Find("icon").GetComponent<UISprite>().spriteName = itemDisplayName.Replace(' ', '_');
		popup.Find("price").GetComponent<UILabel>().text = isOwned ? string.Empty : NumberFormatTool.FormattedNumber(UpgradeManager.instance.upgradePrices[(int)item]);
		popup.Find("buy button").gameObject.SetActive(!isOwned);
		popup.Find("equip one button").gameObject.SetActive(isOwned);
		popup.Find("equip two button").gameObject.SetActive(isOwned);
	}

	private void OnItemButtonClick(GameObject button)
	{
		Enums.UpgradeNames item = (Enums.UpgradeNames)System.Enum.Parse(typeof(Enums.UpgradeNames), button.name);
		DisplayPopup(item, Regex.Replace(item.ToString(), "(?!^)([A-Z])", " $1").ToLower(), true);
	}

	/// <summary>
	/// Refused, with nothing changed, when the gold is short.
	/// </summary>
	private void OnBuyButtonClick(GameObject button)
	{
		int price = UpgradeManager.instance.upgradePrices[(int)shownItem];
		if (CurrencyManager.instance.totalGold < price)
		{
			return;
		}

		CurrencyManager.instance.totalGold -= price;
		UpgradeManager.instance.hasPurchasedUpgrade[(int)shownItem] = true;
		UpgradeManager.instance.SaveHasPurchasedVariables();
		BPRSoundManager.instance.PlaySound(Constants.instance.SHOP_PURCHASE_SOUND);

		foreach (SetTotalGoldTextBehavior gold in FindObjectsOfType<SetTotalGoldTextBehavior>())
		{
			gold.UpdateText();
		}
		UpdateButtons();
		DisplayPopup(shownItem, shownItemName, true);
	}

	private void OnEquipOneButtonClick(GameObject button)
	{
		UpgradeManager.instance.upgradeOne = shownItem;
		UpdateIcons();
	}

	private void OnEquipTwoButtonClick(GameObject button)
	{
		UpgradeManager.instance.upgradeTwo = shownItem;
		UpdateIcons();
	}

	private void OnCloseButtonClick(GameObject button)
	{
		popup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Empties both slots; the upgrades stay bought.
	/// </summary>
	private void OnResetUpgradesButtonClick(GameObject button)
	{
		UpgradeManager.instance.upgradeOne = Enums.UpgradeNames.None;
		UpgradeManager.instance.upgradeTwo = Enums.UpgradeNames.None;
		UpdateIcons();
	}

	private void UpdateIcons()
	{
		popup.gameObject.SetActive(false);
		foreach (SetUpgradeIconBehavior icon in FindObjectsOfType<SetUpgradeIconBehavior>())
		{
			icon.UpdateIcon();
		}
	}
}
