/*
 * Exercises the food and item shops and how their purchases are placed back in the main scene.
 * Buying goes through a confirm dialog that checks and deducts seals from a start of 1000.
 * Choosing an owned row returns to the main scene, where SELECT shows the slots that can take it.
 * The last test samples the random timer colour that an item's ratios pick.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The #n suffix used with this path picks the nth cloned row, counting from 1.
    /// </summary>
    const string Rows = "root/ScrollView/Viewport/Content/Parts(Clone)";

    [Fact]
    public void Food_shop_lists_pages_keeps_its_page_and_sells_or_says_there_are_not_enough_seals()
    {
        using var game = new Game();
        game.ToMain();
        game.Menu("Button1", "FOODscene");
        // Parks and foods share one list, with three parks before three foods. park_01 and
        // food01_1 are owned from the start.
        Assert.Equal(new[] { "花畑", "森", "湖", "クッキー", "ケーキ", "パフェ" }, new[] { 1, 2, 3, 4, 5, 6 }.Select(i => game.Text($"{Rows}#{i}/Name")));
        Assert.Equal("400", game.Text($"{Rows}#2/FlowerVal"));
        Assert.True(Game.Global.getITEMhave("park_01"));
        Assert.True(Game.Global.getITEMhave("food01_1"));
        Assert.Equal(new[] { "Name", "Flower", "FlowerVal", "Image", "Button0", "Button1" }, game.ActiveChildren($"{Rows}#1"));
        Assert.Equal("1/2", game.Text("root/PageVal"));
        // The page chosen with R survives a restart and comes back as 2/2 on the next visit.
        game.Run("send root R");
        Assert.Equal("2/2", game.Text("root/PageVal"));
        game.Run("send root gotoMAINscene");
        game.WaitFor("MAINscene");
        game.Restart();
        game.ToMain();
        game.Menu("Button1", "FOODscene");
        Assert.Equal("2/2", game.Text("root/PageVal"));
        game.Run("send root L");
        Assert.Equal("1/2", game.Text("root/PageVal"));

        // Row 6 costs more than the 1000 seals held, so buying shows the not-enough message and
        // changes nothing.
        game.Run($"click {Rows}#6/Button0", "send root buyItem");
        Assert.Equal("シールの数が足りません…", game.Text("root/Conf/Text"));
        Assert.False(Game.Global.getITEMhave("food03_1"));
        Assert.Equal(1000, Game.Seals);

        // Buying the cake leaves 800 of 1000, marks food02_1 owned and shows Button2 on its row.
        game.Run("send root closeConf", $"click {Rows}#5/Button0");
        Assert.Equal("ケーキ", game.Text("root/Dialog/Title"));
        game.Run("send root buyItem");
        Assert.Equal("ケーキを購入しました！", game.Text("root/Conf/Text"));
        Assert.True(Game.Global.getITEMhave("food02_1"));
        Assert.Equal(800, Game.Seals);
        Assert.Contains("Button2", game.ActiveChildren($"{Rows}#5"));
    }

    [Fact]
    public void Placing_food_draws_it_in_the_food_slot_and_placing_a_park_changes_the_background()
    {
        using var game = new Game();
        game.ToMain();
        Game.Global.setITEMhave("food02_1");
        Game.Global.setITEMhave("park_02");
        game.Menu("Button1", "FOODscene");
        game.Run($"click {Rows}#5/Button0");
        game.WaitFor("MAINscene");
        // Food can go only in slot 0, so SELECT offers just POS0.
        Assert.Equal(new[] { "POS0" }, game.ActiveChildren("root/SELECT"));
        game.Run("click root/SELECT/POS0");
        Assert.Equal("food02_1", game.Sprite("root/ITEM_FRAME/POS0"));

        game.Menu("Button1", "FOODscene");
        Assert.Contains("Button1", game.ActiveChildren($"{Rows}#5"));
        // Choosing an owned park sets the background at once and stores its name.
        game.Run($"click {Rows}#2/Button0");
        game.WaitFor("MAINscene");
        Assert.Equal("park_02", game.Sprite("root/background"));
        Assert.Equal("park_02", Game.Global.getBackgroundName());
    }

    [Fact]
    public void Item_shop_sells_and_places_an_item_in_a_free_slot_with_its_timer()
    {
        using var game = new Game();
        game.ToMain();
        // Slot 2 is taken by an actor and slot 0 is for food, so the free slots offered later are
        // 1, 3 and 4.
        Game.Place(2, "item02_0", actorId: 3);
        game.Menu("Button2", "ITEMscene");
        game.Run("send root R");
        Assert.Equal("1/1", game.Text("root/PageVal"));
        Assert.Equal("ティーカップ", game.Text($"{Rows}#3/Name"));
        Assert.Equal("item_big_03", game.Sprite($"{Rows}#3/Visual"));
        game.Run($"click {Rows}#3/Button0");
        Assert.Equal("item_big_03", game.Sprite("root/Dialog/Visual"));
        game.Run("send root buyItem", "send root closeConf");
        Assert.True(Game.Global.getITEMhave("item03_0"));
        // Starting from 1000, the teacup leaves 200, so its price is 800.
        Assert.Equal(200, Game.Seals);

        game.Run($"click {Rows}#3/Button0");
        game.WaitFor("MAINscene");
        Assert.Equal(new[] { "POS1", "POS3", "POS4" }, game.ActiveChildren("root/SELECT"));
        game.Run("click root/SELECT/POS1");
        Assert.Equal("item03_0", game.Sprite("root/ITEM_FRAME/POS1"));
        Assert.Equal("timer_blue", game.Sprite("root/ITEM_TIMER/POS1"));
        // The timer may tick once before it is read, hence either 10:00 or 09:59.
        Assert.Contains(game.Text("root/ITEM_TIMER/TEXT1"), new[] { "10:00", "09:59" });
    }

    [Fact]
    public void Placed_items_get_the_timer_colour_that_their_ratios_draw()
    {
        using var game = new Game();
        game.ToMain();
        var main = GameObject.Find("root").GetComponent<MAINsceneScript>();
        // Sets the item on MainRoot and enters select mode directly, skipping the shop.
        void Place(string item, int pos)
        {
            main.GetComponent<MainRoot>().CurrentItem = item;
            main.openSelectModeItem();
            game.Run($"click root/SELECT/POS{pos}");
        }
        Place("item04_0", 2);
        Place("item05_0", 3);
        // item04's ratios are 0, 100 and 0, so its timer is always red at 30:00. item05 is
        // expected gold at 90:00.
        Assert.Equal("timer_red", game.Sprite("root/ITEM_TIMER/POS2"));
        Assert.Contains(game.Text("root/ITEM_TIMER/TEXT2"), new[] { "30:00", "29:59" });
        Assert.Equal("timer_gold", game.Sprite("root/ITEM_TIMER/POS3"));
        Assert.Contains(game.Text("root/ITEM_TIMER/TEXT3"), new[] { "90:00", "89:59" });

        // item01's ratios of 60, 30 and 10 should give falling counts of blue, red and gold over
        // 100 draws, with gold at least once.
        var counts = new int[3];
        for (int i = 0; i < 100; i++)
        {
            Place("item01_0", 4);
            counts[Game.Global.getPlacement(4)._timerId]++;
        }
        Assert.True(counts[0] > counts[1] && counts[1] > counts[2] && counts[2] > 0, string.Join(",", counts));
    }
}
