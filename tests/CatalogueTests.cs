/*
 * Catalogue, screenshot and album tests set the global save state, open a scene through the Game
 * harness, and check row sprites, texts, colours and active children, along with the files written
 * to the data folder. The catalogue test walks the pages and the detail dialog, then carries the
 * selected actor into the album. The shot test saves, shares and discards shots. The album test
 * writes PNG files named by actor id and checks how they fill the scroll list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogueTests
{
    /// <summary>
    /// Path of the cloned catalogue rows; tests append #n to pick one of them.
    /// </summary>
    const string Parts = "root/ScrollView/Viewport/Content/Parts(Clone)";

    [Fact]
    public void Catalogue_lists_actors_in_sort_order_with_completion_and_a_detail_dialog()
    {
        using var game = new Game();
        game.ToMain();
        // Actor 4 is owned, its lost item is held and three visits are counted; the dialog later
        // shows that 3.
        Game.Global.setACTORhave("4");
        Game.Global.setLOSThave("4");
        for (int i = 0; i < 3; i++) Game.Global.addACTORcomeCount("4");
        game.Menu("Button3", "ZUKANscene");

        // Row 1 holds two actors, 4 then 2, in sort order rather than by id. An owned actor shows
        // its icon in white with its name; an unowned one shows black with ???.
        Assert.Equal(("icon_04", "サクラ", Color.white), (game.Sprite($"{Parts}#1/Image1"), game.Text($"{Parts}#1/Text1"), game.Get<Image>($"{Parts}#1/Image1").color));
        Assert.Equal(("icon_02", "???", Color.black), (game.Sprite($"{Parts}#1/Image2"), game.Text($"{Parts}#1/Text2"), game.Get<Image>($"{Parts}#1/Image2").color));
        Assert.Equal("icon_07", game.Sprite($"{Parts}#2/Image1"));
        // Row 4 shows no second actor.
        Assert.False(game.Active($"{Parts}#4/Image2"));
        Assert.Equal("14", game.Text("root/CompVal"));
        // There are two pages, and sending R moves to the second.
        Assert.Equal("1/2", game.Text("root/PageVal"));
        game.Run("send root R");
        Assert.Equal("2/2", game.Text("root/PageVal"));

        // Button1 of the first slot opens actor 4's dialog; Image3 stays hidden for an owned actor
        // and Image2 shows its lost item.
        game.Run($"click {Parts}#1/Button1");
        Assert.Equal(new[] { "サクラ", "散るまで全力", "15", "3", "花びらの手紙", "春になると現れる。" },
            new[] { "Title", "Text1", "Text2", "Text3", "Text4", "Text5" }.Select(t => game.Text("root/Dialog/" + t)));
        Assert.False(game.Active("root/Dialog/Image3"));
        Assert.Equal("item_lost_04", game.Sprite("root/Dialog/Image2"));

        // diaLogR steps to the next actor in sort order, actor 2, which is unowned. Every text but
        // Text3 shows ???, Image3 appears, and the album index follows the shown actor.
        game.Run("send root diaLogR");
        Assert.Equal(new[] { "???", "???", "???", "???", "???" },
            new[] { "Title", "Text1", "Text2", "Text4", "Text5" }.Select(t => game.Text("root/Dialog/" + t)));
        Assert.True(game.Active("root/Dialog/Image3"));
        Assert.Equal(2, Game.Global.getAlbumIndex());
        game.Run("send root diaLogL");
        Assert.Equal("サクラ", game.Text("root/Dialog/Title"));

        // After diaLogL shows actor 4 again, the album index carried into ALBUMscene is 4.
        game.Run("send root gotoALBUMscene");
        game.WaitFor("ALBUMscene");
        Assert.Equal(4, Game.Global.getAlbumIndex());
    }

    [Fact]
    public void A_slot_shot_is_saved_in_the_storage_folder_and_shared_and_a_whole_shot_can_be_discarded()
    {
        using var game = new Game();
        game.ToMain();
        // Slot 1 has actor 4 and slot 2 only an item, so parts mode lists only POS1.
        Game.Place(1, "item02_0", actorId: 4);
        Game.Place(2, "item03_0")._lastChkTimer = Utility.currentTimeSeconds();
        game.Run("send root openScreenShot");
        Assert.True(game.Active("root/ScreenShot/Button1"));
        game.Run("send root ScreenShotModeParts");
        Assert.Equal(new[] { "POS1" }, game.ActiveChildren("root/ScreenShotParts"));
        game.Run("send root ScreenShotModeFrame 1");
        Assert.Equal(new[] { "Panel", "POS1" }, game.ActiveChildren("root/ScreenShotFrame"));
        // The shot is not ready at once, so two frames run before the confirm dialog shows its
        // photo.
        game.Run("send root takeScreenShotParts 1");
        game.Frames(2);
        Assert.True(game.Active("root/ScreenShotConf"));
        Assert.NotNull(game.Get<Image>("root/ScreenShotConf/PHOTO").sprite);

        // Button2 saves the shot under actor 4's name in the data folder, 300 pixels wide, passes
        // it to the media scan and offers sharing. Button3 then posts it with the share message,
        // and Button4 returns to the main buttons.
        game.Run("click root/ScreenShotConf/Button2");
        string shot = Directory.GetFiles(game.DataPath, "YoseiScreenShot4_*.png").Single();
        Assert.Equal(300, Png(shot));
        Assert.Contains(game.Lines, l => l.StartsWith("android.media.MediaScannerConnection.scanFile(") && l.Contains(shot));
        game.Run("click root/ScreenShotShare/Button3");
        Assert.Contains($"SocialConnector.PostMessage(Line, 妖精を集めました。, http://fairy-collection.example/play/, {shot})", game.Lines);
        game.Run("click root/ScreenShotShare/Button4");
        Assert.True(game.Active("root/UIMainButton"));

        game.Run("send root openScreenShot", "send root ScreenShotModeALL", "send root takeScreenShotAll");
        game.Frames(2);
        // Button1 discards the whole-screen shot, so only the slot shot stays saved.
        game.Run("click root/ScreenShotConf/Button1");
        Assert.Single(Directory.GetFiles(game.DataPath, "*.png"));
        Assert.True(game.Active("root/UIMainButton"));
    }

    /// <summary>
    /// Decodes a saved PNG and returns its width.
    /// </summary>
    static int Png(string file)
    {
        var texture = new Texture2D(0, 0);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture.width;
    }

    [Fact]
    public void Album_shows_the_chosen_actors_shots_two_a_part_or_an_empty_page()
    {
        using var game = new Game();
        byte[] png = new Texture2D(4, 3).EncodeToPNG();
        // Writes three shots of actor 4, one of actor 2 and one whole-screen shot; only actor 4's
        // are listed.
        foreach (string name in new[] { "YoseiScreenShot4_100.png", "YoseiScreenShot4_200.png", "YoseiScreenShot4_300.png", "YoseiScreenShot2_100.png", "AllYOSEI100.png" })
        {
            File.WriteAllBytes(Path.Combine(game.DataPath, name), png);
        }
        game.ToMain();
        Game.Global.setAlbumIndex(4);
        PotalScript.changeScene("ALBUMscene");
        game.WaitFor("ALBUMscene");
        // Three shots fill two rows, two then one, plus a trailing Dummy; the page value reads
        // 1/1.
        Assert.Equal(new[] { "Parts(Clone)", "Parts(Clone)", "Dummy(Clone)" }, game.ActiveChildren("root/ScrollView/Viewport/Content"));
        Assert.Equal(new[] { "Image1", "Image2" }, game.ActiveChildren($"{Parts}#1"));
        Assert.Equal(new[] { "Image1" }, game.ActiveChildren($"{Parts}#2"));
        Assert.Equal("1/1", game.Text("root/PageVal"));

        // Actor 5 has no shots, so the page value is empty and the Page object is hidden.
        Game.Global.setAlbumIndex(5);
        game.Run("send root gotoMAINscene");
        game.WaitFor("MAINscene");
        PotalScript.changeScene("ALBUMscene");
        game.WaitFor("ALBUMscene");
        Assert.Equal("", game.Text("root/PageVal"));
        Assert.False(game.Active("root/Page"));
    }
}
