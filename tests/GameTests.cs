/*
 * xUnit tests that drive the program's entry point end to end: each Play call seeds the session
 * and rating counters in PlayerPrefs, routes web requests through a proxy that is either a live
 * loopback listener or port 1, feeds button names as console lines and returns everything printed.
 * Assertions then match on the tail or content of that output.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Port 0 lets the operating system choose a free port; Play reads the chosen one back from
    /// LocalEndpoint.
    /// </summary>
    static readonly TcpListener Online = new(IPAddress.Loopback, 0);

    static GameTests()
    {
        Online.Start();
        // Background loop answers every connection with an empty 200 response, whatever was
        // requested, so requests through the proxy succeed when online.
        Task.Run(() =>
        {
            while (true)
            {
                using Socket client = Online.AcceptSocket();
                client.Receive(new byte[4096]);
                client.Send("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"u8);
            }
        });
    }

    static string Play(bool online, string buttons, int session = 0, int remindRating = 0)
    {
        PlayerPrefs.SetInt("SessionNumber", session);
        PlayerPrefs.SetInt("remindRating", remindRating);
        // WebClient, used by the WWW stub, takes WebRequest.DefaultWebProxy by default, so this
        // choice decides whether downloads reach the listener above.
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", online ? ((IPEndPoint)Online.LocalEndpoint).Port : 1);
        StringWriter output = new();
        Console.SetIn(new StringReader(buttons));
        Console.SetOut(output);
        // Invokes the top-level program with empty arguments; it returns once the scripted input
        // runs out or Application.quitting fires.
        typeof(Menu).Assembly.EntryPoint.Invoke(null, new[] { new string[0] });
        return output.ToString();
    }

    [Fact]
    public void MenuStartCountsSessionAndChecksConnection()
    {
        Assert.EndsWith("Open Menu\n[ConnectionPanel]\n", Play(false, ""));
        Assert.Equal(1, PlayerPrefs.GetInt("SessionNumber"));
        Assert.EndsWith("Open Menu\n[MainPanel]\n", Play(true, ""));
    }

    [Fact]
    public void RatingPromptsFromSecondSessionAndAtRemindRating()
    {
        Assert.Contains("[RatePanel]", Play(false, "", 1));
        Assert.EndsWith("Open Menu\n[RatePanel]\n", Play(true, "", 1));
        Assert.DoesNotContain("Open Rate", Play(false, "", 3, 5));
        Assert.Contains("AppMetrica: Menu: Open Rate", Play(false, "", 4, 5));
    }

    [Fact]
    public void SettingsShowRewardedVideoAndExitEndsGame()
    {
        string output = Play(true, "OpenSettings\nCloseSettings\nExitGame\nOpenRate\n");
        // The expected tail shows no effect of OpenRate, the line given after ExitGame.
        Assert.EndsWith("Open Settings\nAppMetrica: Advertisment: Show Rewarded Video\nAds: show rewardedVideo\n[SettingsPanel]\n[MainPanel]\n", output);
    }

    [Fact]
    public void NewGameShowsVideoAndLoadsSeededWorld()
    {
        Match world = Regex.Match(Play(false, "NewGame\n"), @"Show Skippable Video\nAds: show video\nWorld seed (\d+)\n$");
        // The seed is captured from the last printed line and must lie in 1 to 999.
        Assert.InRange(int.Parse(world.Groups[1].Value), 1, 999);
        Assert.NotNull(GameObject.FindObjectOfType(typeof(AdvertismentManager)));
    }

    [Fact]
    public void PromoOpensLinkOnlyWhenOnline()
    {
        Assert.Contains("Open URL: https://example.com/game?utm_source=Menu\n", Play(true, "OpenPromo\n"));
        Assert.EndsWith("[ConnectionPanel]\n[ConnectionPanel]\n", Play(false, "OpenPromo\n"));
    }

    [Fact]
    public void AdsFollowNeedAdsAndPlatformKey()
    {
        // The private initialized flag is saved here and restored before the assertion so this
        // test leaves Advertisement as it found it.
        FieldInfo initialized = typeof(Advertisement).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic);
        object wasInitialized = initialized.GetValue(null);
        AdvertismentManager manager = new GameObject("Ads").AddComponent<AdvertismentManager>();
        foreach (string key in new[] { "AndroidApiKey", "IOSApiKey" })
        {
            // Each private key field gets its own name as value, so the output shows which key
            // each platform used.
            typeof(AdvertismentManager).GetField(key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, key);
        }
        StringWriter output = new();
        Console.SetOut(output);
        manager.needAds = false;
        manager.ShowNonSkippableVideo();
        manager.ShowSkippableVideo();
        manager.needAds = true;
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer, RuntimePlatform.LinuxPlayer })
        {
            Application.platform = platform;
            manager.InitAdvertisment();
        }
        initialized.SetValue(null, wasInitialized);
        // With needAds false neither show call prints anything; LinuxPlayer initializes with no id
        // text.
        Assert.Equal("Ads: initialize AndroidApiKey\nAds: initialize IOSApiKey\nAds: initialize \n", output.ToString());
    }
}
