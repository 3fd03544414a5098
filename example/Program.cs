using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: builds the scenes in code, starts them and passes on each typed line.
/// </summary>
public static class Program
{
    const string PrivacyUrl = "https://example.com/privacy";

    /// <summary>
    /// A port of this machine where nothing answers, as on a device that is offline.
    /// </summary>
    public const string NoAnswer = "http://127.0.0.1:9/json";

    /// <summary>
    /// The scenes in build order; getCountry asks lookupUrl for the country.
    /// </summary>
    public static Action[] Scenes(string lookupUrl) => new Action[]
    {
        () =>
        {
            GameObject panel = new GameObject("ConsentPanel");
            panel.SetActive(false);
            GameObject consent = new GameObject("Consent");
            getCountry check = consent.AddComponent<getCountry>();
            check.ui = panel;
            check.url = lookupUrl;
            agree buttons = consent.AddComponent<agree>();
            buttons.ui = panel;
            buttons.url = PrivacyUrl;
        },
        () =>
        {
            GoogleMobileAdsDemoScript ads = new GameObject("Admob").AddComponent<GoogleMobileAdsDemoScript>();
            ads.bannerId = "banner-unit";
            ads.interstitialId = "interstitial-unit";
            new GameObject("Menu").AddComponent<ShowAds>().showbanner = true;
            GameObject gameOver = new GameObject("GameOver");
            gameOver.SetActive(false);
            gameOver.AddComponent<ShowAds>().showInterstitial = true;
            GameObject settings = new GameObject("Settings");
            agree reset = settings.AddComponent<agree>();
            reset.ui = settings;
            reset.url = PrivacyUrl;
        }
    };

    public static void Main(string[] args)
    {
        Engine.Start(Scenes(args.Length > 0 ? new LookupServer(args[0]).Url : NoAnswer));
        Console.WriteLine(Frames());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Type(line));
        }
    }

    /// <summary>
    /// "OBJECT METHOD" presses a button, "OBJECT on|off" shows or hides the object; then frames run.
    /// </summary>
    public static string Type(string line)
    {
        string[] words = line.Split(' ').Append("").ToArray();
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == words[0]);
        if (words[1] == "on" || words[1] == "off")
        {
            target?.SetActive(words[1] == "on");
        }
        else
        {
            target?.SendMessage(words[1]);
        }
        return Frames();
    }

    /// <summary>
    /// Runs a few frames and tells the scene, the time scale and the active objects.
    /// </summary>
    public static string Frames()
    {
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame();
        }
        return "scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale + ", active: "
            + string.Join(" ", Engine.Objects.Where(o => o.activeSelf).Select(o => o.name));
    }
}
