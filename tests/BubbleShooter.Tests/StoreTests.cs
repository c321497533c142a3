/*
 * Opens the store from home and checks how coins reach the balance, both in PlayerData and in the
 * balance label. The first test hands ThePaidCoinsWereSaved to Fresh.Again; that method has no
 * Fact attribute, so xUnit does not run it on its own.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Billing;
using Xunit;

namespace BubbleShooter.Tests
{
    public class StoreTests
    {
        const string Items = "UI Root/StorePop/bg/itemListObj/";
        const string Balance = "UI Root/StorePop/bg/balanceObj/Go/numberLabel";

        [Fact]
        public void BillingRefusesAPurchaseAndAPaidAnswerCreditsTheCoins()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Click("UI Root/HomePage/bg/btnShop", 1);
            // Nothing is queued for this item, so the purchase is refused and the coins stay at
            // the starting 100.
            Game.Click(Items + "buy_com.melrarel.bubble.220", 1);
            Assert.Equal(100, PlayerData.Instance.Coins);

            // The queued paid answer for the 850 product credits 850 coins, which gives 950.
            BillingService.QueuePaid("com.melrarel.bubble.850");
            Game.Click(Items + "buy_com.melrarel.bubble.850", 1);
            Assert.Equal(950, PlayerData.Instance.Coins);
            Assert.Equal("950", Program.At(Balance).GetComponent<UILabel>().text);
            Fresh.Again(this, nameof(ThePaidCoinsWereSaved));
        }

        public void ThePaidCoinsWereSaved()
        {
            Assert.Equal(950, PlayerData.Instance.Coins);
        }

        [Fact]
        public void TheFreeVideoGivesThirtyCoins()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Click("UI Root/HomePage/bg/btnShop", 1);
            // The video adds 30 to the starting 100 and counts one free grant.
            Game.Click("UI Root/StorePop/VideoFreeHeart", 2);
            Assert.Equal(130, PlayerData.Instance.Coins);
            Assert.Equal(1, PlayerData.Instance.GetFreeCoinCount);
            Assert.Equal("130", Program.At(Balance).GetComponent<UILabel>().text);
        }
    }
}
