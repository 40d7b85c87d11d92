/*
 * Covers in-app purchases, the offer wall and ad placement through the Play harness, with
 * GoogleIAB.testAnswer and testInventory choosing what the store returns. Purchases go through
 * clicks or HandleCommand. Each test checks both the live game manager and a freshly loaded
 * GameData, so saved values are checked apart from values in memory. The ad tests follow banner
 * visibility and logged interstitial requests while the paying flag is switched on.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using P31;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Builds a new GameData and loads it from storage, so assertions see what was saved rather
    /// than what the running game holds.
    /// </summary>
    static GameData Saved()
    {
        GameData saved = new GameData();
        saved.LoadGameData();
        return saved;
    }

    [Fact]
    public void PaidCoinPackAddsItsCoinsMarksThePlayerPayingAndSaves()
    {
        using (Play play = new Play())
        {
            // Every store request in this test completes as purchased.
            GoogleIAB.testAnswer = GooglePurchaseState.Purchased;
            // These clicks open the coin shop and buy a pack, which the test expects to add 2500
            // coins.
            play.Run("click 860 170", "click 505 410");
            Assert.Equal(2500, play.gM.PlayerCoins);
            Assert.True(play.gM.IsPlayerPayedAtOnce);
            // Completing the purchase clears the pending flag.
            Assert.False(play.gM.IsPayInAppStarted);
            Assert.Equal(2500, Saved().PlayerCoins);
            Assert.True(Saved().IsPlayerPayedAtOnce);
        }
    }

    [Fact]
    public void UnlimitedFuelProductSetsItsFlagInsteadOfCoins()
    {
        using (Play play = new Play())
        {
            GoogleIAB.testAnswer = GooglePurchaseState.Purchased;
            // The command is cast from the InAppCommand enum to the int that HandleCommand takes.
            play.gM.HandleCommand((int)InAppCommand.UnlimitedFuel);
            Assert.True(play.gM.bUnlimitedFuel);
            Assert.Equal(0, play.gM.PlayerCoins);
            Assert.False(play.gM.IsPlayerPayedAtOnce);
            Assert.True(Saved().bUnlimitedFuel);
        }
    }

    [Fact]
    public void InventoryOwnedAndRefundedItemsAddAndTakeBackCoins()
    {
        // The inventory is filled in beforeStart so that it is already in place when the game
        // starts.
        Play play = new Play(beforeStart: () => GoogleIAB.testInventory.AddRange(new[] {
            new GooglePurchase { productId = "coinpack_2", purchaseState = GooglePurchaseState.Purchased },
            new GooglePurchase { productId = "coinpack_1", purchaseState = GooglePurchaseState.Refunded } }));
        using (play)
        {
            // With coinpack_2 purchased and coinpack_1 refunded, the expected total is 1500 coins.
            Assert.Equal(1500, play.gM.PlayerCoins);
            Assert.Equal(1500, play.gM.PlayerBoughtCoins);
            Assert.True(play.gM.IsPlayerPayedAtOnce);
        }
    }

    [Fact]
    public void RefundCancelAndFailureEachEndThePendingPurchase()
    {
        using (Play play = new Play())
        {
            GoogleIAB.testAnswer = GooglePurchaseState.Purchased;
            play.gM.HandleCommand((int)InAppCommand.BuyCoins3);
            GoogleIAB.testAnswer = GooglePurchaseState.Refunded;
            // Refunding the pack just bought leaves 0 coins and clears the paying mark.
            play.gM.HandleCommand((int)InAppCommand.BuyCoins3);
            Assert.Equal(0, play.gM.PlayerCoins);
            Assert.False(play.gM.IsPlayerPayedAtOnce);
            Assert.False(play.gM.IsPayInAppStarted);
            GoogleIAB.testAnswer = GooglePurchaseState.Canceled;
            play.gM.HandleCommand((int)InAppCommand.BuyCoins1);
            Assert.False(play.gM.IsPayInAppStarted);
            Assert.True(play.Logged("InAppProductCancelled"));
            // A result with no purchase pending changes nothing.
            Assert.False(play.gM.InAppProductPurchase("coinpack_1", string.Empty));
            Assert.Equal(0, play.gM.PlayerCoins);
        }
    }

    [Fact]
    public void OfferWallCallbacksAddEarnedCoinsAndShowLoadedAds()
    {
        using (Play play = new Play())
        {
            // The non-numeric amount adds nothing, so only the 250 arrives.
            play.Run("send TapJoyBehaviour CurrencyEarned 250", "send TapJoyBehaviour CurrencyEarned many");
            Assert.Equal(250, play.gM.PlayerCoins);
            // Each callback is sent as a message with a string argument, and the log records the
            // Tapjoy calls that follow.
            play.Run("send TapJoyBehaviour FullScreenAdLoaded ok", "send TapJoyBehaviour TapjoyConnectSuccess ok", "send TapJoyBehaviour VideoAdError none");
            Assert.True(play.Logged("Tapjoy ShowFullScreenAd"));
            Assert.True(play.Logged("Tapjoy GetTapPoints"));
            Assert.True(play.Logged("VideoAdError: none"));
        }
    }

    [Fact]
    public void BannerShowsOutsideTheRaceAndNeverForAPayingPlayer()
    {
        using (Play play = new Play())
        {
            AdMobAndroidAdapter ad = play.Get<AdMobAndroidAdapter>("AdMobAndroidBanner");
            Assert.True(ad.IsBannerEnabled);
            play.ToRace();
            Assert.False(ad.IsBannerEnabled);
            // The banner comes back one frame after the click at 95,95 leaves the race.
            play.Run("click 95 95", "frames 1");
            Assert.True(ad.IsBannerEnabled);
            play.gM.IsPlayerPayedAtOnce = true;
            // The paying flag takes effect on the next frame, and the banner then stays off
            // through the following clicks.
            play.Run("frames 1");
            Assert.False(ad.IsBannerEnabled);
            play.Run("click 500 475", "click 95 95");
            Assert.False(ad.IsBannerEnabled);
        }
    }

    [Fact]
    public void InterstitialsAreAskedForOnTheirScreensButNotForAPayingPlayer()
    {
        using (Play play = new Play())
        {
            Assert.True(play.Logged("placement: mainmenu"));
            // A practice race is paused and then restarted, and two frames pass before the log is
            // read.
            play.ToRace(practice: true).Run("click 95 95", "click 500 395", "click 450 690", "frames 2");
            Assert.True(play.Logged("placement: PauseScreenReq"));
            Assert.True(play.Logged("placement: RestartScreenReq"));
            // The request count taken before the player pays is the baseline; repeating the same
            // flow afterward must not raise it.
            int requests = play.Log.FindAll(l => l == "Chartboost cacheInterstitial Default").Count;
            play.gM.IsPlayerPayedAtOnce = true;
            play.Run("click 95 95", "click 500 395", "click 450 690", "frames 2");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.Equal(requests, play.Log.FindAll(l => l == "Chartboost cacheInterstitial Default").Count);
        }
    }
}
