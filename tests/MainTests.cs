/*
 * Drives the main scene frame by frame. It covers actors drawn from an item's colour table
 * arriving when a slot's timer ends, taps that catch them for seals, lost items, the more-play
 * panels, the queen video that ends waiting timers, and the ad prompt. Placements are set up with
 * Game.Place, and the scene scripts are reached through the root object. Many checks run in loops
 * because arrivals and rewards are random.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests
{
    /// <summary>
    /// MainRoot is looked up on every access, so it always follows the current root object.
    /// </summary>
    static MainRoot Main => GameObject.Find("root").GetComponent<MainRoot>();

    [Fact]
    public void An_actor_from_the_item_table_arrives_when_the_timer_ends_and_is_drawn_animated()
    {
        using var game = new Game();
        game.ToMain();
        // timerId 1 picks item01's red table, whose only actor is ヒマワリ with id 3, so one frame is
        // enough for a certain arrival.
        Game.Place(1, "item01_0", timerId: 1);
        game.Frames(1);
        Assert.Equal(3, Game.Global.getPlacement(1)._actorId);
        Assert.Equal(1, Game.Global.getACTORcomeCount("3"));
        // The query is lazy: each element advances one frame and samples the slot sprite. Distinct
        // forces all ten frames, and both animation frames must show up.
        var drawn = Enumerable.Range(0, 10).Select(_ =>
        {
            game.Frames(1);
            return game.Sprite("root/ITEM_FRAME/POS1");
        });
        Assert.Equal(new[] { "item01_3_1", "item01_3_2" }, drawn.Distinct().OrderBy(n => n));
    }

    [Fact]
    public void The_draw_skips_actors_already_in_a_slot_or_without_a_sprite_and_retries_when_none_fits()
    {
        using var game = new Game();
        game.ToMain();
        // Actor 1 already sits in slot 2, so the default draw for item01 can only land on actor 2.
        Game.Place(2, "item02_0", actorId: 1);
        Game.Place(1, "item01_0");
        game.Frames(1);
        Assert.Equal(2, Game.Global.getPlacement(1)._actorId);

        // With both candidates seated, the draw finds no one. It leaves the actor at 0 and sets a
        // 0.1 second wait before retrying.
        Game.Place(3, "item02_0", actorId: 2);
        PlacementData waiting = Game.Place(1, "item01_0");
        game.Frames(1);
        Assert.Equal((0, 0.1f), (waiting._actorId, waiting._waitTimer));

        // Removing actor 5's item03 sprite leaves only actor 7 drawable, so four draws in a row
        // must all give 7.
        BUF.Instance.LoadAll("item").Remove("item03_5_1");
        for (int i = 0; i < 4; i++)
        {
            Game.Place(4, "item03_0");
            game.Frames(1);
            Assert.Equal(7, Game.Global.getPlacement(4)._actorId);
        }

        // item02's blue table is replaced with a single entry, and ids 14, 18 and 31 are given
        // actor 1's chara sprite. Every draw must then land on one of those ids.
        Game.Global._dataITEM.get(2)._blue.Clear();
        Game.Global._dataITEM.get(2)._blue.Add("おじゃま", 100);
        foreach (int id in new[] { 14, 18, 31 }) BUF.Instance.LoadAll("chara")[$"chara_{id}_1"] = BUF.Instance.Load("chara", "chara_1_1");
        for (int i = 0; i < 6; i++)
        {
            Game.Place(4, "item02_0");
            game.Frames(1);
            Assert.Contains(Game.Global.getPlacement(4)._actorId, new[] { 14, 18, 31 });
        }
    }

    /// <summary>An actor that has arrived at an item in slot 1, with its tap handler in place.</summary>
    static PlacementData Arrived(int actorId, string item = "item02_0")
    {
        PlacementData pd = Game.Place(1, item, actorId: actorId);
        Main.resetPlacement();
        return pd;
    }

    [Fact]
    public void A_tapped_actor_is_caught_and_its_petals_add_seals_that_the_counter_folds_in_at_its_clip_end()
    {
        using var game = new Game();
        game.ToMain();
        PlacementData pd = Arrived(4);
        // The click catches actor 4: it becomes owned, catch state goes to 1, a sound plays and
        // the slot shows the actor's chara sprite.
        game.Run("click root/ITEM_FRAME/POS1");
        Assert.True(Game.Global.getACTORhave("4"));
        Assert.Equal(1, pd._catchState);
        Assert.Contains("AudioSource(Global).PlayOneShot se08 volume 0.5", game.Lines);
        Assert.StartsWith("chara_4_", game.Sprite("root/ITEM_FRAME/POS1"));
        // After 150 frames the actor is gone and +5 is shown. The counter clip has folded the
        // pending seals into the total: 1000 + 5 = 1005, with none left pending.
        game.Frames(150);
        Assert.False(pd.getAppend());
        Assert.Equal("+5", game.Text("root/UI_FLOWER/FlowerPlus"));
        Assert.Equal(("1005", 1005, 0), (game.Text("root/UI_FLOWER/FlowerVal"), Game.Global.getSEAL(), Game.Global.getAddSEAL()));
    }

    [Fact]
    public void Seal_counts_come_from_the_actor_value_or_range_and_item01_always_gives_five()
    {
        using var game = new Game();
        game.ToMain();
        // item01 always gives 5. Actor 1's fixed 3 applies to other items. Actor 2's 2~5 range
        // yields only 2, 3 or 4, so the upper bound is excluded.
        Assert.Equal(5, Main.getAppendSealCount(Game.Place(1, "item01_0", actorId: 7)));
        Assert.Equal(3, Main.getAppendSealCount(Game.Place(1, "item02_0", actorId: 1)));
        var range = Enumerable.Range(0, 200).Select(_ => Main.getAppendSealCount(Game.Place(1, "item02_0", actorId: 2))).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { 2, 3, 4 }, range);
    }

    [Fact]
    public void A_caught_actor_can_leave_its_lost_item_whose_tap_gives_double_petals_and_marks_it_found()
    {
        using var game = new Game();
        game.ToMain();
        // Fifty earlier visits are recorded first. The loop then retries up to 300 caught
        // placements until one leaves item_lost_01.
        for (int i = 0; i < 50; i++) Game.Global.addACTORcomeCount("1");
        PlacementData pd = null;
        for (int attempt = 0; attempt < 300 && pd?._lostId != 1; attempt++)
        {
            pd = Game.Place(1, "item02_0", actorId: 1);
            pd._catchState = 1;
            game.Frames(20);
        }
        Assert.Equal((1, "item_lost_01"), (pd._lostId, game.Sprite("root/ITEM_FRAME/POS1")));
        int before = Game.Seals;
        // Tapping the lost item marks it found and clears the slot. The reward is double actor 1's
        // 3 seals, 6.
        game.Run("click root/ITEM_FRAME/POS1");
        Assert.True(Game.Global.getLOSThave("1"));
        Assert.False(pd.getAppend());
        game.Frames(150);
        Assert.Equal(before + 6, Game.Seals);
    }

    [Fact]
    public void The_more_game_shows_its_pictures_and_either_button_ends_in_success_or_failure()
    {
        using var game = new Game();
        game.ToMain();
        for (int i = 0; i < 50; i++) Game.Global.addACTORcomeCount("4");
        // Caught repeatedly until the More1 panel opens, which sets the more-play count to 1.
        for (int attempt = 0; attempt < 100 && !game.Active("root/More1"); attempt++)
        {
            Arrived(4);
            game.Run("click root/ITEM_FRAME/POS1");
        }
        Assert.True(game.Active("root/More1"));
        Assert.Equal(1, Game.Global.getACTORmoreplayCount("4"));
        // After 31 frames More1 gives way to More2, which shows the actor, its moreText and two
        // different pictures.
        game.Frames(31);
        Assert.True(game.Active("root/More2"));
        Assert.Equal(("chara_4_1", "サクラともっと遊ぶ？"), (game.Sprite("root/More2/Actor"), game.Text("root/More2/Text1")));
        Assert.NotEqual(game.Sprite("root/More2/Play1"), game.Sprite("root/More2/Play2"));

        int before = Game.Seals;
        // The button ends the visit at once. The outcome after 150 frames is random: success adds
        // 10 seals and failure adds none.
        game.Run("click root/More2/Button2");
        Assert.False(Game.Global.getPlacement(1).getAppend());
        game.Frames(150);
        if (game.Active("root/MoreSuccess"))
        {
            Assert.Equal("サクラはとても喜んだ！", game.Text("root/MoreSuccess/Text"));
            Assert.Equal(before + 10, Game.Seals);
        }
        else
        {
            Assert.Equal("サクラは帰ってしまった…", game.Text("root/MoreFailed/Text"));
            Assert.Equal(before, Game.Seals);
        }
    }

    [Fact]
    public void The_pheromone_opens_the_queen_whose_video_ends_every_waiting_timer()
    {
        using var game = new Game();
        game.ToMain();
        Assert.False(game.Get<UnityEngine.UI.Button>("root/UIMainButton/Pheromone").interactable);
        PlacementData waiting = Game.Place(2, "item03_0");
        // Setting the check time to now keeps slot 2 waiting, so the queen has a timer to end.
        waiting._lastChkTimer = Utility.currentTimeSeconds();
        game.Frames(1);
        game.Run("click root/UIMainButton/Pheromone");
        Assert.True(game.Active("root/Queen"));

        // The video message and eight frames open the success panel and raise the queen count to
        // 1. The BGM is stopped and later replayed at half volume.
        game.Run("send root showVideo");
        game.Frames(8);
        Assert.True(game.Active("root/QueenSuccess"));
        Assert.Equal(1, Game.Global.getQueenCount());
        string[] lines = game.Lines;
        int stop = System.Array.IndexOf(lines, "AudioSource(potal_root).Stop bgm");
        Assert.True(stop > 0 && System.Array.IndexOf(lines, "AudioSource(potal_root).Play bgm volume 0.5", stop) > stop);
        // The video play event is expected in the log once the app is paused.
        EngineHost.Pause(true);
        Assert.Contains("GoogleAnalyticsV4.LogEvent(AD, _VideoAdPlayCount, 1, 1)", game.Lines);

        waiting._lastChkTimer -= 1;
        // The next frame must give slot 2 an actor, because the video ended its wait.
        game.Frames(1);
        Assert.NotEqual(0, waiting._actorId);
    }

    [Fact]
    public void The_ad_prompt_shows_an_owned_actor_and_leads_to_the_nend_interstitial_or_the_end_panel()
    {
        using var game = new Game();
        game.ToMain();
        var main = GameObject.Find("root").GetComponent<MAINsceneScript>();
        Game.Global.setACTORhave("3");
        // With only actor 3 owned the prompt stays shut. A second owned actor opens it with one of
        // the two pictured.
        main.openNendAd();
        Assert.False(game.Active("root/nendAD"));

        Game.Global.setACTORhave("6");
        main.openNendAd();
        string actor = game.Sprite("root/nendAD/Button");
        Assert.Contains(actor, new[] { "chara_3_1", "chara_6_1" });
        string name = actor == "chara_3_1" ? "ヒマワリ" : "ツバキ";
        game.Run("send root openNendAdChoice");
        Assert.Equal(name + "がおすすめを紹介したいみたい", game.Text("root/nendADchoice/Text1"));
        // Button2 loads and shows the interstitial and closes the prompt. Button1 instead opens
        // the end panel with the actor's nendEndText.
        game.Run("click root/nendADchoice/Button2");
        Assert.Contains("NendAdInterstitial.Load(YOUR_NEND_API_KEY, YOUR_NEND_SPOT_ID)", game.Lines);
        Assert.Contains("NendAdInterstitial.Show(YOUR_NEND_SPOT_ID)", game.Lines);
        Assert.False(game.Active("root/nendAD"));

        game.Run("send root openNendAdChoice", "click root/nendADchoice/Button1");
        Assert.Equal(name + "はまた来るね", game.Text("root/nendADchoiceEnd/Text1"));
    }
}
