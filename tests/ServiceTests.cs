/*
 * Checks the wrappers over native services by reading the call lines the Game records. It covers
 * AdBanner's banner and interstitial requests, click, pause, resume and quit reaching each ad SDK
 * and analytics, PotalScript's share helpers, the LogPush sample scene's tag calls and callbacks,
 * and the AdtechStudio demo buttons. Expected lines are matched as exact strings, so argument
 * order and formatting are part of each contract.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void Ad_requests_before_the_ad_object_starts_are_replayed_and_clicks_pause_and_quit_reach_the_sdks()
    {
        using var game = new Game();
        // A request made before any frame has run must not reach the SDK yet. It is held and
        // replayed when the ad object starts on the first frame.
        AdBanner.openBanner(0);
        Assert.DoesNotContain("ADGUnitySDK.showADG()", game.Lines);
        game.Frames(1);
        Assert.Contains("ADGUnitySDK.showADG()", game.Lines);
        // Opens and closes for banners 1 and 2 and both interstitials are issued within one frame.
        // Each must still produce its own SDK calls in the forms listed below.
        AdBanner.openBanner(1);
        AdBanner.openBanner(2);
        AdBanner.closeBanner(1);
        AdBanner.closeBanner(2);
        AdBanner.openInterstitial(1);
        AdBanner.openInterstitial(0);
        game.Frames(1);
        foreach (string call in new[]
        {
            "ADGUnitySDK_Second.showADG()", "AMoAdNativeUnityPlugin.StartRotation(YOUR_AMOAD_ANDROID_SID, NativeAd001, 30)",
            "AMoAdNativeUnityPlugin.Show(YOUR_AMOAD_ANDROID_SID, NativeAd001)", "ADGUnitySDK_Second.hideADG()",
            "AMoAdNativeUnityPlugin.Hide(YOUR_AMOAD_ANDROID_SID, NativeAd001)", "IMobileSdkAdsUnityPlugin.show(YOUR_IMOBILE_ANDROID_SPOT_ID)",
            "NendAdInterstitial.Load(YOUR_NEND_API_KEY, YOUR_NEND_SPOT_ID)", "NendAdInterstitial.Show(YOUR_NEND_SPOT_ID)",
        })
        {
            Assert.Contains(call, game.Lines);
        }

        // The two messages to AdBanner and a tap on the ad each log one click event with value 1.
        // The pause that follows must pause or stop every SDK.
        game.Run("send AdBanner ADGBrowserShow x", "send AdBanner imobileSdkAdsSpotDidClick x", "tap ad");
        game.Run("pause");
        foreach (string call in new[]
        {
            "GoogleAnalyticsV4.LogEvent(AD, _ADGAdClickCount, 1, 1)", "GoogleAnalyticsV4.LogEvent(AD, _imobileAdClickCount, 1, 1)",
            "GoogleAnalyticsV4.LogEvent(AD, _NendAdClickCount, 1, 1)", "ADGUnitySDK.pauseADG()", "ADGUnitySDK_Second.pauseADG()",
            "IMobileSdkAdsUnityPlugin.stop()", "AMoAdNativeUnityPlugin.StopRotation(YOUR_AMOAD_ANDROID_SID, NativeAd001)",
        })
        {
            Assert.Contains(call, game.Lines);
        }
        game.Run("resume");
        Assert.Contains("ADGUnitySDK.resumeADG()", game.Lines);
        // Quitting must finish the second banner SDK.
        EngineHost.Quit();
        Assert.Contains("ADGUnitySDK_Second.finishADG()", game.Lines);
    }

    [Fact]
    public void Share_wrappers_pass_the_service_and_fall_back_to_facebook()
    {
        using var game = new Game();
        PotalScript.share("hello", "http://example.test/");
        // Twitter and Line keep their own service name, while Mixi is posted as Facebook. share
        // without a screenshot passes null for the image.
        foreach (string service in new[] { "Twitter", "Line", "Mixi" }) PotalScript.shareWithScreenShot(service, "t", "u", "p.png");
        Assert.Contains("SocialConnector.Share(hello, http://example.test/, null)", game.Lines);
        Assert.Contains("SocialConnector.PostMessage(Twitter, t, u, p.png)", game.Lines);
        Assert.Contains("SocialConnector.PostMessage(Line, t, u, p.png)", game.Lines);
        Assert.Contains("SocialConnector.PostMessage(Facebook, t, u, p.png)", game.Lines);
    }

    [Fact]
    public void Push_sample_sets_and_deletes_tags_and_logs_what_the_android_side_sends_back()
    {
        using var game = new Game("LogPushExample");
        game.Frames(1);
        // Each send reads whatever is typed in the fields at that moment, so the key and value are
        // typed before their button message. A key sent alone goes out with an empty value.
        game.Run("type LogPushExample/tagK plain", "send LogPushExample OnSetTagClick",
            "type LogPushExample/stringK s", "type LogPushExample/stringV text", "send LogPushExample OnSetTagWithStringClick",
            "type LogPushExample/intK i", "type LogPushExample/intV 42", "send LogPushExample OnSetTagWithIntClick",
            "type LogPushExample/doubleK d", "type LogPushExample/doubleV 1.5", "send LogPushExample OnSetTagWithDoubleClick",
            "type LogPushExample/dateK t", "type LogPushExample/dateV 1700000000", "send LogPushExample OnSetTagWithDateClick",
            "type LogPushExample/currentK now", "send LogPushExample OnSetTagWithCurrentTimeClick",
            "type LogPushExample/deleteK s", "send LogPushExample OnDeleteTagClick");
        // Only lines through the Android activity bridge are kept and compared with the prefix
        // removed, so they must appear in the order of the sends.
        const string bridge = "net.logbk.logpushlib.UnityActivity.";
        Assert.Equal(new[] { "SetTag(plain, )", "SetTag(s, text)", "SetTag(i, 42)", "SetTag(d, 1.5)", "SetTagWithDate(t, 1700000000)", "SetTagWithCurrentTime(now)", "DeleteTag(s)" },
            Array.FindAll(game.Lines, l => l.StartsWith(bridge)).Select(l => l.Substring(bridge.Length)));

        // Each payload from the native side is appended to the console, followed by a -- line.
        game.Run("send LogPush ReceiveCustomField {\"k\":1}", "send LogPush ReceiveDeviceToken token-1", "send LogPush DeviceTokenError no-network");
        string console = game.Text("LogPushExample/console");
        Assert.Contains("{\"k\":1}\n--\ntoken-1\n--\nno-network\n--\n", console);
        // A listener added after the token arrived is called straight away with the stored
        // token-1.
        string late = null;
        LogPush.AddOnGetDeviceTokenListener(token => late = token);
        Assert.Equal("token-1", late);
    }

    [Fact]
    public void Adtech_screen_buttons_make_their_plugin_calls()
    {
        using var game = new Game("AdtechStudio");
        // Some buttons make two calls, such as setObject with and without a pair, or sendBool with
        // True and then False, so the expected list is longer than the label list.
        foreach (string label in new[] { "launchIfNeeded", "setObject", "sendNoParam", "send", "sendBool", "sendInt", "sendNSArray", "sendNSDictionary" })
        {
            game.Run("gui " + label);
        }
        Assert.Equal(new[]
        {
            "AdtechStudioPlugin.launchIfNeeded()", "AdtechStudioPlugin.setObject()", "AdtechStudioPlugin.setObject(dmid, your_application_dmid)",
            "AdtechStudioPlugin.send()", "AdtechStudioPlugin.send(nonparam)",
            "AdtechStudioPlugin.send(sendparam, SEND)", "AdtechStudioPlugin.send(sendbool, True)", "AdtechStudioPlugin.send(sendbool, False)",
            "AdtechStudioPlugin.send(sendint, 100)", "AdtechStudioPlugin.send(sendint, -100)", "AdtechStudioPlugin.send(sendarray, [hoge, foo, bar])",
            "AdtechStudioPlugin.send(senddictionary, {[K1, V1], [K2, V2], [K3, V3]})",
        }, Array.FindAll(game.Lines, l => l.StartsWith("AdtechStudioPlugin.")));
    }
}
