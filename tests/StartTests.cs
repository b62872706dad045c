/*
 * Tests of the start scene from Launch(). A stored consent value skips the GDPR panel and passes
 * consent to Appodeal. Without one, the UI culture decides whether the panel asks or consent 1 is
 * stored silently. The game scene with the Player follows three seconds after launch, or shortly
 * after an answer. The last test checks launch settings, Facebook set-up, the reminder
 * notification and ads resuming on focus.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using AppodealAds.Unity.Api;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void StoredConsentHidesThePanelAndLoadsTheGameAfterThreeSeconds(int stored, bool consent)
    {
        // Value 1 means consent and 2 means declined, matching the yes and no taps tested below.
        Init.valueGDPR = stored;
        Launch();
        Engine.Frame();
        Assert.False(Engine.Find("Canvas/GDPR").activeSelf);
        Assert.Equal(consent, Appodeal.consent);
        Engine.Run(2.9f);
        Assert.Null(Engine.Find("Player"));
        // 2.9 s is short of three seconds, and 0.2 s more passes it.
        Engine.Run(0.2f);
        Assert.NotNull(Engine.Find("Player"));
    }

    [Fact]
    public void FirstLaunchOutsideTheListedRegionsStoresConsentWithoutAsking()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        Launch();
        Engine.Frame();
        Assert.False(Engine.Find("Canvas/GDPR").activeSelf);
        // ja-JP is outside the listed regions, so "GDPR" is written as 1 to PlayerPrefs.txt
        // without asking.
        Assert.Contains("GDPR\t1", File.ReadAllText("PlayerPrefs.txt"));
        Assert.True(Appodeal.consent);
    }

    [Fact]
    public void FirstLaunchInAListedRegionAsksInItsLanguageAndYesShowsTheLoadProgress()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        Launch();
        Engine.Frame();
        Assert.True(Engine.Find("Canvas/GDPR").activeSelf);
        Text yes = Engine.Find("Canvas/GDPR/yes/Text").GetComponent<Text>();
        Assert.Equal("JA, ICH STIMME ZU", yes.text);

        Engine.Tap(Engine.Find("Canvas/GDPR/yes"));
        Assert.Equal(1, Init.valueGDPR);
        Assert.True(Appodeal.consent);
        // After yes, the yes label shows load progress: 20% at 0.05 s, with the no label hidden.
        Engine.Run(0.05f);
        Assert.Equal("20%", yes.text);
        Assert.False(Engine.Find("Canvas/GDPR/no/Text").activeSelf);
        Engine.Run(0.2f);
        Assert.NotNull(Engine.Find("Player"));
    }

    [Fact]
    public void UntranslatedListedLanguageAsksInTheSceneTextAndNoDeclinesAfterLearnMore()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("nl-NL");
        Launch();
        Engine.Frame();
        Assert.True(Engine.Find("Canvas/GDPR").activeSelf);
        // nl-NL is listed, but with no translation the scene's own English text stays.
        Assert.StartsWith("By agreeing", Engine.Find("Canvas/GDPR/agreement").GetComponent<Text>().text);
        Assert.False(Engine.Find("Canvas/learnMore").activeSelf);

        // Tapping the agreement opens learnMore, and no still answers afterwards.
        Engine.Tap(Engine.Find("Canvas/GDPR/agreement"));
        Assert.True(Engine.Find("Canvas/learnMore").activeSelf);
        Engine.Tap(Engine.Find("Canvas/GDPR/no"));
        Assert.Equal(2, Init.valueGDPR);
        Assert.False(Appodeal.consent);
        Engine.Run(0.3f);
        Assert.NotNull(Engine.Find("Player"));
    }

    [Fact]
    public void LaunchSetsUpTheAppFacebookAndTheReminderAndFocusResumesAds()
    {
        // These start values differ from what Launch sets, so the asserts show Launch changed
        // them.
        Application.targetFrameRate = -1;
        Screen.sleepTimeout = 0;
        Launch();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(FB.IsInitialized);
        Assert.NotNull(FB.onHideUnity);
        Assert.Contains("FB.ActivateApp", log.ToString());
        bool daytime = DateTime.Now.Hour >= 10 && DateTime.Now.Hour < 22;
        // "Notification 2 " is logged once between 10:00 and 22:00 and not at all otherwise.
        Assert.Equal(daytime ? 1 : 0, Regex.Matches(log.ToString(), "Notification 2 ").Count);
        Engine.Focus(true);
        Assert.Contains("Appodeal.onResume", log.ToString());

        // Facebook stays initialized when the scene loads again in the same process.
        SceneManager.LoadScene(0);
        // A second load logs FB.ActivateApp again but not FB.Init.
        Engine.Frame();
        Assert.Single(Regex.Matches(log.ToString(), "FB.Init"));
        Assert.Equal(2, Regex.Matches(log.ToString(), "FB.ActivateApp").Count);
    }
}
