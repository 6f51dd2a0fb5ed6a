using System;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : World
    {
        public ShopTests()
        {
            // The store and its purchase module are process-wide: drop what earlier boots registered.
            PurchaseHelper.Instance.onLog = null;
            PurchaseHelper.Instance.onProcessPurchase = null;
        }

        static void ShowsOnScreen(string text)
        {
            Assert.Contains(text, Commands.Screen());
        }

        [Fact]
        public void APaidStoreGrantsGoldAndACarOnce()
        {
            BootToMenu();
            // With paid set, the fake store completes every purchase.
            FakeBilling.paid = true;
            Tap("but_PlusGold");
            ShowsOnScreen("lab_Price: 0.99 USD");
            Tap("gold_500");
            // Gold is granted as soon as the purchase completes.
            Assert.Equal(500, Data.gold);
            ShowsOnScreen("lab_Gold: +500");
            Tap("UIRoot/UIGetGold(Clone)/but_Close");
            Assert.DoesNotContain("lab_Gold: +500", Commands.Screen());

            Tap("but_SelectCarUI");
            Tap("car_4");
            ShowsOnScreen("lab_CarName: TRUCK");
            ShowsOnScreen("lab_Get: GET");
            // Buy is called on the shop directly. The list holding 4 only once shows that the car
            // is granted a single time.
            gbb.GetUIManager.OpenUI<UIShop>("UIShop").Buy("com.bumper.car4");
            Assert.Equal(new[] { 1, 4 }, Data.ownedCarIDs);

            // Reading back from storage shows that both grants were saved.
            GameLocalDataHelper.Instance.Read();
            Assert.Equal(500, Data.gold);
            Assert.Equal(new[] { 1, 4 }, Data.ownedCarIDs);
        }

        [Theory]
        [InlineData("com.bumper.golds500", true, "PaymentDeclined")]
        [InlineData("com.bumper.nothing", true, "Error: the commodity does not exist")]
        [InlineData("com.bumper.golds500", false, "Error: the transaction system is not initialized")]
        public void ARowTheStoreRefusesIsAlerted(string productID, bool initialised, string alert)
        {
            BootToMenu();
            Tap("but_PlusGold");
            if (!initialised)
            {
                // With no store controller the helper counts as not initialised.
                PurchaseHelper.Instance._storeController = null;
            }
            // Only the first row's product is swapped. gold_500 is that row.
            gbb.GetUIManager.OpenUI<UIShop>("UIShop").ui_ShopGolds[0].productID = productID;
            Tap("gold_500");
            ShowsOnScreen("label: " + alert);
            Assert.Equal(0, Data.gold);
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, false)]
        [InlineData(RuntimePlatform.IPhonePlayer, true)]
        public void RestoreAnswersPerPlatform(RuntimePlatform platform, bool alerted)
        {
            BootToMenu();
            // The platform is changed after boot, so only the restore sees it.
            Application.platform = platform;
            Tap("but_PlusGold");
            Tap("but_RestorePurchase");
            // Android restores without an alert. On iPhone the fake store's failure is alerted.
            Assert.Equal(alerted, Commands.Screen().Contains("label: Fail to recover, please check the device or account number"));
        }

        [Theory]
        [InlineData(false, false, true, "Video load failed")]
        [InlineData(true, false, true, "Video Complete")]
        [InlineData(true, true, false, "Not Complete Video")]
        public void TheRewardedAdAnswersItsCallback(bool fill, bool closeEarly, bool result, string message)
        {
            // Both are set before Boot so the ad service starts with them.
            AdService.fill = fill;
            AdService.closeEarly = closeEarly;
            Boot();
            Tuple<bool, string> answer = null;
            AdsHelper.Instance.ShowRewardBasedVideoAd((r, m) => answer = Tuple.Create(r, m));
            // The fake answers at once, so the callback has run by the time the call returns.
            Assert.Equal(Tuple.Create(result, message), answer);
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, "Android")]
        [InlineData(RuntimePlatform.IPhonePlayer, "IOS")]
        public void SocialAnswersNotSignedIn(RuntimePlatform platform, string handler)
        {
            // Set before boot, because sign-in runs at boot and its handler depends on the
            // platform.
            Application.platform = platform;
            BootToMenu();
            Assert.True(Logged("[SocialHelper " + handler + "]: Authenticate result = False"));
            Tap("but_RankingList");
            Assert.True(Logged("[Social]: not signed in, no leaderboard"));
            Tap("but_Play");
            EngineLoop.Run(2f);
            Commands.Contact("Car(Clone)", "Boundary");  // the round's end reports its score
            Assert.True(Logged("[SocialHelper " + handler + "]: ReportScore result = False"));
        }
    }
}
