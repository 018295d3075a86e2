/*
 * Boot and main-menu tests drive a Game harness from the splash to MAINscene, then feed it taps,
 * sent messages, clicks, slider moves and key presses. They check that the scenes are logged in
 * order, that pausing stores progress which resuming reads back, and that a restart keeps that
 * progress. They also cover the first-run help pages, the menu routes and the quit prompt. The
 * settings test checks how the dialog applies, restores or keeps volumes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    /// <summary>
    /// Path of the common menu panel whose numbered buttons the tests click.
    /// </summary>
    const string Menu = "root/UI/COMMON_MENU/Visual";

    [Fact]
    public void Boot_fades_to_main_saves_on_pause_and_quit_and_a_restart_keeps_progress()
    {
        using var game = new Game();
        game.ToMain();
        string log = game.Output.ToString();
        // The scenes must be logged in this order: splash, then title, then main.
        Assert.True(log.IndexOf("LogScreen(Splash)") < log.IndexOf("LogScreen(Titlescene)"));
        Assert.True(log.IndexOf("LogScreen(Titlescene)") < log.IndexOf("LogScreen(MAINscene)"));
        Assert.NotNull(GameObject.Find("CACHE"));
        AudioSource bgm = GameObject.Find("potal_root").GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal("bgm", bgm.clip.name);

        Game.Global.setSEAL(321);
        Game.Global.setITEMhave("item02_0");
        Game.Place(3, "item02_0")._lastChkTimer = Utility.currentTimeSeconds();
        // Pausing stores the values set above and logs the boot event; on this first boot both
        // counts are 1.
        EngineHost.Pause(true);
        Assert.Contains("GoogleAnalyticsV4.LogEvent(Boot, _todayBootCount, 1, 1)", game.Lines);
        // This change is made while paused and is lost on resume: getSEAL gives the 321 that the
        // pause stored.
        Game.Global.setSEAL(5);
        EngineHost.Pause(false);
        Assert.Equal(321, Game.Global.getSEAL());

        Game.Global.setSEAL(654);
        // 654 is set with no pause after it, yet FlowerVal shows it after the restart, along with
        // the item and slot 3 placed before the first pause.
        game.Restart();
        game.ToMain();
        Assert.Equal("654", game.Text("root/UI_FLOWER/FlowerVal"));
        Assert.True(Game.Global.getITEMhave("item02_0"));
        Assert.Equal("item02_0", game.Sprite("root/ITEM_FRAME/POS3"));
        Assert.Equal("food01_1", game.Sprite("root/ITEM_FRAME/POS0"));
        EngineHost.Pause(true);
        // The second boot raises both counts to 2.
        Assert.Contains("GoogleAnalyticsV4.LogEvent(Boot, _todayBootCount, 2, 2)", game.Lines);
    }

    [Fact]
    public void Help_pages_show_one_per_tap_on_the_first_run_and_again_from_the_menu()
    {
        using var game = new Game();
        game.ToMain();
        Assert.Equal(new[] { "Image1" }, game.ActiveChildren("root/UI/COMMON_HELP"));
        // Each tap moves to the next page; after three taps in all, no page is active.
        game.Run("tap");
        Assert.Equal(new[] { "Image2" }, game.ActiveChildren("root/UI/COMMON_HELP"));
        game.Run("tap", "tap");
        Assert.Empty(game.ActiveChildren("root/UI/COMMON_HELP"));

        game.Restart();
        game.ToMain();
        // A second run shows no help until Button5 of the menu reopens it at the first page.
        Assert.Empty(game.ActiveChildren("root/UI/COMMON_HELP"));
        game.Run("send root openMenu", $"click {Menu}/Button5");
        Assert.Equal(new[] { "Image1" }, game.ActiveChildren("root/UI/COMMON_HELP"));
    }

    [Fact]
    public void Menu_goes_to_the_shops_and_the_catalogue_and_escape_asks_before_quitting()
    {
        using var game = new Game();
        game.ToMain();
        game.Run("send root openMenu");
        Assert.True(game.Active(Menu));
        game.Run($"click {Menu}/Button6");
        // Button6 closes the menu.
        Assert.False(game.Active(Menu));

        game.Menu("Button1", "FOODscene");
        game.Menu("Button2", "ITEMscene");
        // After ITEMscene is opened, FOODscene is no longer loaded.
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("FOODscene").isLoaded);
        game.Menu("Button3", "ZUKANscene");

        // Escape opens the quit dialog; Button1 closes it without quitting, and Button2 requests
        // the quit.
        game.Run("key escape");
        Assert.True(game.Active("root/UI/COMMON_END/Visual"));
        game.Run("click root/UI/COMMON_END/Visual/Button1");
        Assert.False(game.Active("root/UI/COMMON_END/Visual"));
        Assert.False(EngineHost.QuitRequested);
        game.Run("key escape", "click root/UI/COMMON_END/Visual/Button2");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Settings_change_the_volumes_close_restores_them_and_save_keeps_them()
    {
        using var game = new Game();
        game.ToMain();
        const string setting = "root/UI/COMMON_SETTING_UI/Visual";
        game.Run("send root openMenu", $"click {Menu}/Button4");
        // Opening settings shows the native ad, and closing the dialog hides it again.
        Assert.Contains("AMoAdNativeUnityPlugin.Show(YOUR_AMOAD_ANDROID_SID, NativeAd001)", game.Lines);
        game.Run($"slide {setting}/SliderBGM 0.2", $"slide {setting}/SliderSE 0.9");
        // The BGM slider applies at once to every AudioSource.
        Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.Equal(0.2f, a.volume));
        game.Run($"click {setting}/Button1");
        Assert.Contains("AudioSource(Global).PlayOneShot se01 volume 0.9", game.Lines);
        Assert.Contains("AMoAdNativeUnityPlugin.Hide(YOUR_AMOAD_ANDROID_SID, NativeAd001)", game.Lines);
        // Button1 closes without keeping the changes: se01 plays at the slid SE volume of 0.9,
        // then every source and the stored SE volume return to 0.5.
        Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.Equal(0.5f, a.volume));
        Assert.Equal(0.5f, Game.Global.getSeVolume());

        // Button2 keeps the change: a BGM volume of 0.3 is stored and set on the portal root's
        // source.
        game.Run("send root openMenu", $"click {Menu}/Button4", $"slide {setting}/SliderBGM 0.3", $"click {setting}/Button2");
        Assert.Equal(0.3f, Game.Global.getBgmVolume());
        Assert.Equal(0.3f, GameObject.Find("potal_root").GetComponent<AudioSource>().volume);
    }
}
