/*
 * Tests of the game scene that Play() reaches through the start scene: the colour toggles keep the
 * world colour list in prefs under "worldColors", and the no-ads purchase flow through IAPManager
 * hides both NoAds buttons and the banner. Each test starts from the fresh-install state that
 * GameTest's constructor sets. Counts such as eight stored colours therefore come from the game's
 * defaults.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Reads the prefs again on each call, so an assertion sees what the last tap stored.
    /// </summary>
    private static Color[] StoredColours() => PlayerPrefsX.GetColorArray("worldColors", null);

    private static Toggle ColourToggle(string colour) => Engine.Find("Canvas/Settings/Colors/" + colour).GetComponent<Toggle>();

    [Fact]
    public void TurningAColourOffRemovesItFromTheWorldColoursAndOnAddsItBack()
    {
        Play();
        Toggle red = ColourToggle("red");
        Assert.True(red.isOn);
        Engine.Tap(red.gameObject);
        Assert.Equal(0, ManagerColor.redisON);
        // With red off the stored list drops from eight colours to seven. The second tap restores
        // eight and sets redisON back to 1.
        Assert.Equal(7, StoredColours().Length);
        Assert.DoesNotContain(GameManager.red, StoredColours());
        Engine.Tap(red.gameObject);
        Assert.Equal(1, ManagerColor.redisON);
        Assert.Equal(8, StoredColours().Length);
        Assert.Contains(GameManager.red, StoredColours());
    }

    [Fact]
    public void TheLastColourPaintsTheWorldAndStaysOnUntilAnotherIsOn()
    {
        // Only green is stored and every other colour's isON pref is 0, so green is the one colour
        // left on.
        PlayerPrefsX.SetColorArray("worldColors", new[] { GameManager.green });
        foreach (string colour in new[] { "blue", "black", "cayn", "magenta", "red", "yellow", "gray" })
        {
            PlayerPrefs.SetInt(colour + "isON", 0);
        }
        Play();
        Assert.Equal(GameManager.green, Camera.main.backgroundColor);
        Toggle green = ColourToggle("green"), blue = ColourToggle("blue");
        Assert.False(blue.isOn);
        // The last colour's toggle is disabled, so tapping it leaves it on.
        Assert.False(green.enabled);
        Engine.Tap(green.gameObject);
        Assert.True(green.isOn);

        Engine.Tap(blue.gameObject);
        // Once blue is on, green can be turned off again, and blue is stored after green.
        Assert.True(green.enabled);
        Assert.Equal(new[] { GameManager.green, GameManager.blue }, StoredColours());
    }

    [Fact]
    public void BuyingNoAdsFailsOnTheUnpaidStoreAndAPaidPurchaseHidesTheButtonsAndTheBanner()
    {
        Play();
        Assert.Contains("OnInitialized: PASS", log.ToString());
        Assert.Equal(Appodeal.BANNER, Appodeal.shown);
        // Store.paid is false from GameTest, so this purchase fails and noads stays 0.
        Engine.Tap(Engine.Find("Canvas/NoAds"));
        Assert.Contains("OnPurchaseFailed", log.ToString());
        Assert.Equal(0, IAPManager.noads);
        Assert.True(Engine.Find("Canvas/NoAds").activeSelf);

        // The paid attempt goes through the settings copy of the button, and it hides both copies.
        Store.paid = true;
        Engine.Tap(Engine.Find("Canvas/Settings/NoAds"));
        Assert.Equal(1, IAPManager.noads);
        Assert.False(Engine.Find("Canvas/NoAds").activeSelf);
        Assert.False(Engine.Find("Canvas/Settings/NoAds").activeSelf);
        // After the purchase no ad is shown, where the banner was shown at start.
        Assert.Equal(0, Appodeal.shown);
        Assert.Contains("FB.LogAppEvent fb_mobile_purchase", log.ToString());
    }

    [Fact]
    public void ForgedReceiptUnlocksNothingAndRestoreIsNotSupportedHere()
    {
        Play();
        Product product = IAPManager.m_StoreController.products.WithID(IAPManager.PRODUCT_NO_ADS_100);
        // The receipt carries the app identifier but is not a valid one. ProcessPurchase logs an
        // IAPSecurityException and grants nothing.
        product.receipt = "noads|1|" + Application.identifier + "|0|forged";
        Engine.Find("IAP").GetComponent<IAPManager>().ProcessPurchase(new PurchaseEventArgs(product));
        Assert.Equal(0, IAPManager.noads);
        Assert.True(Engine.Find("Canvas/NoAds").activeSelf);
        Assert.Contains("FB.LogAppEvent IAPSecurityException", log.ToString());

        // Restore is only logged as unsupported here.
        Engine.Tap(Engine.Find("Canvas/Settings/Restore"));
        Assert.Contains("Not supported on this platform", log.ToString());
    }

    [Fact]
    public void LaterLaunchWithNoAdsSetHidesTheButtonsAndShowsNoBanner()
    {
        // Setting noads before Play stands for a purchase made on an earlier launch.
        IAPManager.noads = 1;
        Play();
        Assert.False(Engine.Find("Canvas/NoAds").activeSelf);
        Assert.False(Engine.Find("Canvas/Settings/NoAds").activeSelf);
        Assert.Equal(0, Appodeal.shown);
    }
}
