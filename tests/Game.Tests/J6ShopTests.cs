/*
 * Tests the setup screen's item window and the select-item popup it shares. Clicking an item fills
 * the popup, whose buy and equip buttons spend gold, store the purchase and fill upgrade slot one
 * or two; the reset button empties the slots. A second test builds only a results screen's shop
 * button and checks that it loads the setup screen with the item callout shown.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J6: buy and equip the two upgrade slots on the setup screen's item window; reset them.</summary>
    public class J6ShopTests
    {
        [Fact]
        public void BuyAndEquipAnUpgradeInEachSlotThenResetTheSlots()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // A TextManager with the localization file is added, so the popup's name label is
            // filled with the localized name checked below.
            new GameObject("Text Manager").AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };
            CurrencyManager.instance.totalGold = 200;
            GameObject popup = PopupCollection.instance.selectItemPopup;

            // Boots cost 50: bought, then put in slot one.
            SetupHost.Click(SetupHost.Find("items/BootsOfMobility"));
            Assert.True(popup.activeSelf);
            Assert.Equal("轻灵之靴", popup.transform.Find("name").GetComponent<UILabel>().text);
            Assert.Equal("boots_of_mobility", popup.transform.Find("icon").GetComponent<UISprite>().spriteName);
            // The equip buttons stay hidden until the upgrade has been bought.
            Assert.False(popup.transform.Find("equip one button").gameObject.activeSelf);
            SetupHost.Click(popup.transform.Find("buy button").gameObject);
            Assert.Equal(150, CurrencyManager.instance.totalGold);
            // The purchase flag is stored under the key followed by 1, the index the test expects
            // for the boots.
            Assert.True(SaveDataManager.instance.GetBool(Constants.instance.HAS_PURCHASED_UPGRADE_KEY + 1, false));
            SetupHost.Click(popup.transform.Find("equip one button").gameObject);
            Assert.Equal(Enums.UpgradeNames.BootsOfMobility, UpgradeManager.instance.upgradeOne);
            // Equipping an upgrade also closes the popup.
            Assert.False(popup.activeSelf);

            // The Guardian Angel costs 200: refused with 150.
            SetupHost.Click(SetupHost.Find("items/GuardianAngel"));
            SetupHost.Click(popup.transform.Find("buy button").gameObject);
            // The 200-gold price is above the 150 gold left, so neither the gold nor the purchase
            // flag changes.
            Assert.Equal(150, CurrencyManager.instance.totalGold);
            Assert.False(UpgradeManager.instance.hasPurchasedUpgrade[(int)Enums.UpgradeNames.GuardianAngel]);

            // The Void Staff costs 100: bought and put in slot two.
            SetupHost.Click(SetupHost.Find("items/VoidStaff"));
            SetupHost.Click(popup.transform.Find("buy button").gameObject);
            SetupHost.Click(popup.transform.Find("equip two button").gameObject);
            // 150 minus the 100 price leaves 50. The Void Staff in slot two turns on canGrabMagic,
            // and the slot is saved as the enum name.
            Assert.Equal(50, CurrencyManager.instance.totalGold);
            Assert.True(UpgradeManager.instance.canGrabMagic);
            Assert.Equal("VoidStaff", SaveDataManager.instance.GetString(Constants.instance.UPGRADE_TWO_KEY, ""));

            // The bottom bar's slot button opens the popup of the upgrade in slot one.
            SetupHost.Click(GameObject.Find("item one button"));
            // One frame must pass after the slot button's click before the popup is checked; it
            // then shows slot one's boots.
            StandIn.Step();
            Assert.True(popup.activeSelf);
            Assert.Equal("boots_of_mobility", popup.transform.Find("icon").GetComponent<UISprite>().spriteName);

            SetupHost.Click(SetupHost.Find("items/reset upgrades button"));
            Assert.Equal(Enums.UpgradeNames.None, UpgradeManager.instance.upgradeOne);
            Assert.Equal(Enums.UpgradeNames.None, UpgradeManager.instance.upgradeTwo);
            // Reset empties both slots but keeps the purchases.
            Assert.True(UpgradeManager.instance.hasPurchasedUpgrade[(int)Enums.UpgradeNames.VoidStaff]);
        }

        [Fact]
        public void TheResultsShopButtonOpensTheSetupScreenWithTheItemCallout()
        {
            // Builds only a "results" object with a "shop button" child that carries the shop
            // button behavior.
            SetupHost.Start(4, () => SetupHost.Child(new GameObject("results").transform, "shop button").AddComponent<ResultsScreenShopButtonBehavior>());
            SetupHost.Register(3, SetupHost.SetupScreen);

            SetupHost.Click(GameObject.Find("shop button"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && !ScreenManager.instance.isChangingScreens, 600));
            Assert.True(GameObject.Find("item callout").activeSelf);
            // Once the callout is shown, the static flag that requested it is cleared.
            Assert.False(SetupScreenWindowManager.shouldShowItemCallout);
        }
    }
}
