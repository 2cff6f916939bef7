using UnityEngine;

/// <summary>
/// The champion buttons of the champion windows: one descendant per Enums.PlayableChampions member,
/// named as the member, with children "name" and "price" (UILabel), "lock" and "frame" (UISprite).
/// A click chooses an owned champion, or buys one that can be bought with enough gold and chooses
/// it; otherwise nothing changes.
/// </summary>
public class SetupScreenSetUpChampionButtonsBehavior : MonoBehaviour
{
	private static SetupScreenSetUpChampionButtonsBehavior mInstance;
	public static SetupScreenSetUpChampionButtonsBehavior instance { get { return mInstance; } }

	private Transform[] buttons;

	private void Awake()
	{
		mInstance = this;

		int numChampions = System.Enum.GetValues(typeof(Enums.PlayableChampions)).Length;
		buttons = new Transform[numChampions];
		for (int i = 0; i < numChampions; i++)
		{
			buttons[i] = transform.FindChildRecursive(((Enums.PlayableChampions)i).ToString());
			UIEventListener.Get(buttons[i].gameObject).onClick += OnChampionButtonClick;
		}
	}

	private void OnEnable()
	{
		Init();
	}

	/// <summary>
	/// Shows each champion's name, its price until it is owned, a lock while it can't be bought,
	/// and a highlighted frame on the current champion. The debug unlock owns every champion.
	/// </summary>
	public void Init()
	{
		ChampionManager champions = ChampionManager.instance;

		for (int i = 0; i < buttons.Length; i++)
		{
			Enums.PlayableChampions champion = (Enums.PlayableChampions)i;
			bool isOwned = champions.hasPurchasedChampion[i] || DebugData.AreChampsUnlocked;

			buttons[i].Find("name").GetComponent<UILabel>().text = champions.ChampionName(champion);
			buttons[i].Find("price").GetComponent<UILabel>().text = isOwned ? string.Empty : NumberFormatTool.FormattedNumber(champions.championPrices[i]);
			buttons[i].Find("lock").gameObject.SetActive(!isOwned && !champions.CanBePurchased(champion));
			buttons[i].Find("frame").GetComponent<UISprite>().spriteName = (champion == champions.currentChampion) ? "champion-frame-highlighted" : "champion-frame";
		}
	}

	private void OnChampionButtonClick(GameObject button)
	{
		Enums.PlayableChampions champion = (Enums.PlayableChampions)System.Enum.Parse(typeof(Enums.PlayableChampions), button.name);
		int i = (int)champion;
		ChampionManager champions = ChampionManager.instance;

		if (!champions.hasPurchasedChampion[i] && !DebugData.AreChampsUnlocked)
		{
			if (!champions.CanBePurchased(champion) || CurrencyManager.instance.totalGold < champions.championPrices[i])
			{
				return;
			}

			CurrencyManager.instance.totalGold -= champions.championPrices[i];
			champions.hasPurchasedChampion[i] = true;
			champions.SaveHasPurchasedVariables();
			BPRSoundManager.instance.PlaySound(Constants.instance.SHOP_CHAMPION_PURCHASE_SOUND);
		}

		champions.currentChampion = champion;

		Init();
		foreach (SetChampionIconBehavior icon in FindObjectsOfType<SetChampionIconBehavior>())
		{
			icon.UpdateIcon();
		}
		foreach (SetTotalGoldTextBehavior gold in FindObjectsOfType<SetTotalGoldTextBehavior>())
		{
			gold.UpdateText();
		}
	}
}
