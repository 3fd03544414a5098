using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The jobs, through the example's scenes; one class, as the engine stand-in is one static world.
/// </summary>
public class JobTests
{
    /// <summary>
    /// GameOver is built inactive, so it is missing from the active list of scene 1 at normal
    /// speed.
    /// </summary>
    const string Scene1 = "scene 1, time scale 1, active: Admob Menu Settings";
    readonly StringWriter output = new();

    /// <summary>
    /// Console.SetOut is global, and each test gets a fresh writer, so earlier tests' lines never
    /// reach Count.
    /// </summary>
    public JobTests() => Console.SetOut(output);

    /// <summary>
    /// Stores the keys and starts the example; a null country: nothing answers the lookup.
    /// </summary>
    string Start(int choice, int noPersonalized, string country)
    {
        PlayerPrefs.SetInt("if", choice);
        PlayerPrefs.SetInt("noPersonalized", noPersonalized);
        // Each LookupServer takes a newly free loopback port, so several servers can run in one
        // test.
        Engine.Start(Program.Scenes(country == null ? Program.NoAnswer : new LookupServer(country).Url));
        return Program.Frames();
    }

    /// <summary>
    /// The text is a regular expression, so a dot in it matches any character.
    /// </summary>
    int Count(string text) => Regex.Matches(output.ToString(), text).Count;

    static void AssertKeys(int choice, int noPersonalized) =>
        Assert.Equal((choice, noPersonalized), (PlayerPrefs.GetInt("if"), PlayerPrefs.GetInt("noPersonalized")));

    [Fact]
    public void ConsentCheckAsksInTheEuAndGoesOnOtherwise()
    {
        // With no stored choice and an EU country, the test expects scene 0 to stay, with time
        // stopped and the panel active.
        Assert.Equal("scene 0, time scale 0, active: ConsentPanel Consent", Start(0, 0, "FR"));
        Assert.Equal(Scene1, Start(1, 0, null));
        Assert.Equal(0, Count("refused"));
        Assert.Equal(Scene1, Start(0, 1, "US"));
        AssertKeys(1, 0);
        Assert.Equal(Scene1, Start(0, 0, null));
        // Count covers the whole test, so this single "refused" comes only from the last start,
        // where nothing answered the lookup.
        Assert.Equal(1, Count("refused"));
        AssertKeys(0, 1);
    }

    [Fact]
    public void ConsentChoiceIsStoredAndSentWithTheAdRequests()
    {
        Start(0, 1, "GB");
        Assert.Equal(Scene1, Program.Type("Consent Personalized"));
        AssertKeys(1, 0);
        // "unit: loaded, npa 0" matches both the banner-unit and interstitial-unit lines, which
        // gives the count of 2.
        Assert.Equal(2, Count("unit: loaded, npa 0"));
        Start(0, 0, "DE");
        Assert.Equal(Scene1, Program.Type("Consent NoPersonalized"));
        AssertKeys(1, 1);
        Assert.Equal(2, Count("unit: loaded, npa 1"));
    }

    [Fact]
    public void ResetClearsTheChoiceSoTheNextRunAsks()
    {
        Start(1, 1, "FR");
        // "t" is sent as a message to the Settings scripts; the test expects Settings to become
        // inactive and both keys to be cleared.
        Assert.Equal("scene 1, time scale 1, active: Admob Menu", Program.Type("Settings t"));
        AssertKeys(0, 0);
        Engine.Start(Program.Scenes(new LookupServer("FR").Url));
        Assert.StartsWith("scene 0, time scale 0", Program.Frames());
    }

    [Fact]
    public void PrivacyPageOpensTheUrl()
    {
        Start(1, 0, null);
        Program.Type("Settings OpenURL");
        Assert.Equal(1, Count("OpenURL https://example.com/privacy"));
    }

    [Fact]
    public void AdsLoadOnWakeOutliveTheSceneAndAreRequestedAgainOnFailure()
    {
        Start(1, 0, null);
        // Loads answer one frame later, so the banner's "shown" line must come right after its
        // "loaded" line.
        Assert.Matches("banner-unit: loaded, npa 0\\s+BannerView banner-unit: shown", output.ToString());
        Assert.Equal(1, Count("interstitial-unit: loaded"));
        SceneManager.LoadScene(0);
        Engine.Frame();
        // Load drops every object that is not kept, so Admob still being present means it was
        // marked to survive scene loads.
        Assert.Equal(new[] { "Admob", "Consent" }, Engine.Objects.FindAll(o => o.activeSelf).ConvertAll(o => o.name));
        Action[] scenes = Program.Scenes(Program.NoAnswer);
        Action build = scenes[1];
        // The banner id is cleared after the scene is built but before Load wakes its objects, so
        // the first LoadAd already sees an empty id.
        scenes[1] = () =>
        {
            build();
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().bannerId = "";
        };
        Engine.Start(scenes);
        Program.Frames();
        // An empty id prints as "BannerView : ", and two failures within three frames show that
        // the banner is requested again after a failure.
        Assert.Equal(2, Count("BannerView : failed to load"));
        Assert.Equal(2, Count("BannerView : destroyed"));
    }

    [Fact]
    public void InterstitialShowsWhenLoadedElseIsRequested()
    {
        Start(1, 0, null);
        Program.Type("Admob ShowInterstitial");
        Assert.Matches("interstitial-unit: shown\\s+InterstitialAd interstitial-unit: loaded", output.ToString());
        Engine.Start(Program.Scenes(Program.NoAnswer));
        Engine.Frame();
        Program.Type("Admob ShowInterstitial");
        Assert.Equal(1, Count("interstitial-unit: shown"));
        Assert.Equal(5, Count("interstitial-unit: loaded"));
    }

    [Fact]
    public void BannerHidesAndShows()
    {
        Start(1, 0, null);
        Program.Type("Admob hideBanner");
        Assert.Equal(1, Count("banner-unit: hidden"));
        Program.Type("Admob showBanner");
        Assert.Equal(3, Count("banner-unit: shown"));
    }

    [Fact]
    public void ScreensShowOrHideTheBannerAndSometimesShowAnInterstitial()
    {
        Start(1, 0, null);
        Program.Type("Menu off");
        Program.Type("GameOver on");
        Program.Type("GameOver off");
        Assert.Equal(3, Count("banner-unit: hidden"));
        Program.Type("Menu on");
        Assert.Equal(3, Count("banner-unit: shown"));
        for (int i = 0; i < 60; i++)
        {
            Program.Type("GameOver on");
            Program.Type("GameOver off");
        }
        // Any count from 1 to 59 passes, so the test only needs some of the 60 game-over screens
        // to show an interstitial, but not all.
        Assert.InRange(Count("interstitial-unit: shown"), 1, 59);
    }
}
