/*
 * Checks the data layer: CSV tables loaded by _CsvContainer and keyed by their first column, the
 * text map from Utility.LoadTextFile, the actor, item, food and park tables read through
 * Game.Global once the main scene is open, and the save blob that _Global.SAVE writes to
 * PlayerPrefs and LOAD reads back. Each test builds and disposes its own Game. The AdtechStudio
 * scene is used where no main-scene data is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Its chk override rejects the header row, whose first cell is id, and the row whose id is 2.
    /// The container keeps only the rows that chk accepts.
    /// </summary>
    class FilteredRow : _CsvActor
    {
        public override bool chk(List<string> dic) => dic[0] != "id" && dic[0] != "2";
    }

    /// <summary>
    /// The header row counts toward the size of four and is stored under key 0, so its name is the
    /// column title. Per the test name, a repeated id keeps its first row, so getData(1) must still
    /// read first and a.
    /// </summary>
    [Fact]
    public void Table_loader_keys_rows_by_id_keeps_the_first_filters_with_chk_and_is_empty_without_a_file()
    {
        using var game = new Game("AdtechStudio");
        var rows = new _CsvContainer<_CsvActor>("csv/rows.csv");
        Assert.Equal(4, rows.getSize());
        Assert.Equal(("first", "a"), (rows.getData(1).name, rows.getData(1).info));
        Assert.Equal("name", rows.getData(0).name);

        // With FilteredRow the header and id 2 are dropped, which leaves two rows. getData on a
        // dropped key returns null rather than throwing.
        var filtered = new _CsvContainer<FilteredRow>("csv/rows.csv");
        Assert.Equal(2, filtered.getSize());
        Assert.Null(filtered.getData(2));
        Assert.Equal("third", filtered.getData(3).name);

        // A missing file gives an empty container instead of an exception.
        Assert.Equal(0, new _CsvContainer<_CsvActor>("csv/missing.csv").getSize());
    }

    [Fact]
    public void LoadTextFile_keys_numbered_lines_and_folds_colons_tildes_and_quoted_newlines_up_to_the_closing_quote()
    {
        using var game = new Game("AdtechStudio");
        // Line breaks inside a quoted field become colons, so DAT1 spans two_lines and still ends
        // at z. Tildes are kept as they are. SIZE holds the entry count, 3.
        Dictionary<string, string> map = Utility.LoadTextFile("csv/text.csv");
        Assert.Equal(new Dictionary<string, string> { ["DAT1"] = "a;b:two_lines:z", ["DAT3"] = "c:last_one", ["DAT2"] = "2~5:x:y:", ["SIZE"] = "3" }, map);
        // Unlike the table loader, a missing text file gives null, not an empty map.
        Assert.Null(Utility.LoadTextFile("csv/missing.csv"));
    }

    [Fact]
    public void The_tables_read_their_columns_ratios_and_weights_from_the_csv_files_and_every_actor_has_a_lost_item()
    {
        using var game = new Game();
        game.ToMain();
        _ACTOR actors = Game.Global._dataACTOR;
        Assert.Equal(7, actors.size());
        _ACTOR_DATA rose = actors.get(1);
        // The columns are compared as one array, so a shifted column shows up as a single mismatch
        // that lists every field.
        Assert.Equal(new[] { "ローズ", "赤いリボン", "3", "バラの花が大好き。_いつも香りをまとっている。", "12", "美しく咲く", "ローズともっと遊ぶ？", "ローズはとても喜んだ！", "ローズは帰ってしまった…", "ローズがおすすめを紹介したいみたい", "ローズはまた来るね" },
            new[] { rose.name, rose.lostName, rose.seal, rose.zukanText, rose.age, rose.ism, rose.moreText, rose.moreSuccess, rose.moreFalied, rose.nendStartText, rose.nendEndText });
        Assert.Equal((1, 7), (rose.ID, rose.sortID));
        Assert.Equal("2~5", actors.get(2).seal);
        // An unknown id gives an actor whose ID is 0 rather than null.
        Assert.Equal(0, actors.get(8).ID);
        Assert.Equal(3, actors.getWithName("ヒマワリ").ID);
        // The order follows sortID, not ID. Rose has ID 1 and sortID 7, so she comes last.
        Assert.Equal(new[] { 4, 2, 7, 6, 3, 5, 1 }, actors.getSortIdList().Select(a => a.ID));
        // Every actor needs a lost-item name and a matching sprite. The id is padded to two
        // digits, so id 1 gives item_lost_01.
        Assert.All(actors.getSortIdList(), a => Assert.True(a.lostName != "" && BUF.Instance.Load("item", $"item_lost_{a.ID:D2}") != null, a.name));

        _ITEM_DATA acorn = Game.Global._dataITEM.get(1);
        // The three ratios add up to 100 and weight the timer colour. Each colour's dictionary
        // then weights which actors may come.
        Assert.Equal(("どんぐり", 0, 60, 30, 10), (acorn.name, acorn._price, acorn._blueRatio, acorn._redRatio, acorn._goldRatio));
        Assert.Equal(new Dictionary<string, float> { ["ローズ"] = 50, ["スミレ"] = 50 }, acorn._blue);
        Assert.Equal(new Dictionary<string, float> { ["ヒマワリ"] = 100 }, acorn._red);
        Assert.Equal(new Dictionary<string, float> { ["サクラ"] = 100 }, acorn._gold);
        Assert.Equal((0, 100, 0), (Game.Global._dataITEM.get(4)._blueRatio, Game.Global._dataITEM.get(4)._redRatio, Game.Global._dataITEM.get(4)._goldRatio));
        Assert.Equal(3, Game.Global._dataITEM.search("item03_0").ID);
        // search finds only shop item sprites. A lost-item sprite matches nothing and returns ID
        // 0.
        Assert.Equal(0, Game.Global._dataITEM.search("item_lost_01").ID);
        Assert.Equal(("ケーキ", 200), (Game.Global._dataFOOD.get(2).name, Game.Global._dataFOOD.get(2)._price));
        Assert.Equal(("湖", 3000), (Game.Global._dataPARK.get(3).name, Game.Global._dataPARK.get(3)._price));
    }

    [Fact]
    public void The_save_blob_and_placements_round_trip_through_SAVE_and_LOAD_and_nothing_is_written_before_a_load()
    {
        using (var game = new Game())
        {
            _Global g = Game.Global;
            g.setBackgroundName("a=b,c");
            g.setITEMhave("x=1,y");
            g.addACTORcomeCount("3");
            g.addACTORcomeCount("3");
            g.setLOSThave("2");
            g._FoodPage = 0.5f;
            g.setSEAL(42);
            // Slot 4 is filled by hand with a sprite, an actor, a timestamp too large for an int
            // and a fractional wait, so each field type has to survive the round trip.
            PlacementData pd = g.getPlacement(4);
            pd.AppendON();
            pd._spriteName = "item05_0";
            pd._actorId = 6;
            pd._lastChkTimer = 1234567890123;
            pd._waitTimer = 12.5f;
            g.SAVE(true);
            // The stored string is encoded. dec turns it back into typed key=value pairs such as
            // [int]_seal=42.
            Assert.Contains("[int]_seal=42,", _MyPrefs.dec(PlayerPrefs.GetString("data", string.Empty)));

            // Everything is cleared before LOAD, which proves the values come back from storage
            // and not from memory.
            g.setBackgroundName(string.Empty);
            g.setSEAL(0);
            g._FoodPage = 0f;
            pd.resetPD();
            g.LOAD();
            // Values that contain = and , come back whole, so the blob's own separators do not
            // split stored values.
            Assert.Equal(("a=b,c", 42, 0.5f), (g.getBackgroundName(), g.getSEAL(), g._FoodPage));
            Assert.True(g.getITEMhave("x=1,y") && g.getLOSThave("2") && !g.getLOSThave("3"));
            Assert.Equal(2, g.getACTORcomeCount("3"));
            PlacementData loaded = g.getPlacement(4);
            Assert.Equal((true, "item05_0", 6, 1234567890123L, 12.5f), (loaded.getAppend(), loaded._spriteName, loaded._actorId, loaded._lastChkTimer, loaded._waitTimer));
            // Slot 0 is expected to load holding food01_1, even though this test never set it.
            Assert.Equal((true, "food01_1"), (g.getPlacement(0).getAppend(), g.getPlacement(0)._spriteName));
            // dec returns an empty string for input that is not valid base64 instead of throwing.
            Assert.Equal(string.Empty, _MyPrefs.dec("not base64!"));
        }

        // No LOAD has run in this scene, so save(true) must not create PlayerPrefs.json.
        using (var game = new Game("AdtechStudio"))
        {
            _MyPrefs.SetInt("x", 1);
            _MyPrefs.save(true);
            Assert.False(File.Exists(Path.Combine(game.DataPath, "PlayerPrefs.json")));
        }
    }
}
