// Stand-in for the editor's scenes: each builder creates only the objects, components and
// inspector values that the game's scripts look up; the art comes from the placeholder PNGs of
// src/Sprites (copied beside the built assembly).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const string First = "Potal";

    public static void Register()
    {
        EngineHost.Builders[First] = BuildFirst;
        EngineHost.Builders["Splash"] = () => Add<SplashScript>(Go("Splash"));
        EngineHost.Builders["CacheScene"] = BuildCache;
        EngineHost.Builders["Titlescene"] = () => Add<TitleScript>(Go("Title"));
        EngineHost.Builders["MAINscene"] = BuildMain;
        EngineHost.Builders["FOODscene"] = () => BuildShop<FOODsceneScript, FoodPartsScript>(false);
        EngineHost.Builders["ITEMscene"] = () => BuildShop<ITEMsceneScript, ItemPartsScript>(true);
        EngineHost.Builders["ZUKANscene"] = BuildZukan;
        EngineHost.Builders["ALBUMscene"] = BuildAlbum;
        EngineHost.Builders["LogPushExample"] = BuildLogPush;
        EngineHost.Builders["AdtechStudio"] = () => Add<AdtechStudio>(Go("AdtechStudio"));
    }

    static GameObject Go(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
    {
        // In Unity a new GameObject gets a plain Transform, so the RectTransform cast a few lines
        // down would fail there. This code relies on every GameObject here carrying a
        // RectTransform.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0f);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Text Txt(GameObject parent, string name) => Add<Text>(Go(name, parent));

    static Image Img(GameObject parent, string name, bool active = true) => Add<Image>(Go(name, parent, active));

    static Button Btn(GameObject parent, string name)
    {
        Image image = Img(parent, name);
        return Add<Button>(image.gameObject);
    }

    static GameObject Panel(GameObject parent, string name, params string[] buttons)
    {
        GameObject panel = Go(name, parent, false);
        foreach (string button in buttons) Btn(panel, button);
        return panel;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0f, 0f, 8f, 8f), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static Sprite LoadSprite(string file)
    {
        var texture = new Texture2D(0, 0);
        texture.LoadImage(File.ReadAllBytes(file));
        Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
        sprite.name = Path.GetFileNameWithoutExtension(file);
        return sprite;
    }

    static Sprite[] Art(string category) =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Sprites", category), "*.png").Select(LoadSprite).ToArray();

    /// <summary>A ScrollRect, its viewport one page wide and the grid content inside.</summary>
    static GameObject ScrollContent(GameObject root, int rows, float pageWidth, float cellWidth)
    {
        ScrollRect scroll = Add<ScrollRect>(Go("ScrollView", root));
        GameObject viewport = Go("Viewport", scroll.gameObject, width: pageWidth, height: 800f);
        GameObject content = Go("Content", viewport);
        scroll.content = (RectTransform)content.transform;
        GridLayoutGroup grid = Add<GridLayoutGroup>(content);
        grid.cellSize = new Vector2(cellWidth, 250f);
        grid.spacing = new Vector2(20f, 20f);
        grid.constraintCount = rows;
        return content;
    }

    static void BuildFirst()
    {
        GameObject global = Go("Global");
        Add<_Global>(global);
        Add<CommonMenuScript>(global);
        // Unity's AudioClip has no public constructor and is made through AudioClip.Create. Here a
        // clip is a bare object that holds only its name.
        Add<MySoundPlayer>(global)._seClips = Enumerable.Range(1, 8).Select(i => new AudioClip { name = $"se{i:00}" }).ToArray();
        Add<AudioSource>(global);

        Panel(Go("COMMON_MENU"), "Visual", "Button1", "Button2", "Button3", "Button4", "Button5", "Button6");
        GameObject setting = Panel(Go("COMMON_SETTING_UI"), "Visual", "Button1", "Button2");
        Add<Slider>(Go("SliderBGM", setting));
        Add<Slider>(Go("SliderSE", setting));
        GameObject help = Go("COMMON_HELP");
        for (int i = 1; i <= 3; i++) Img(help, "Image" + i, false);
        Panel(Go("COMMON_END"), "Visual", "Button1", "Button2");

        GameObject potal = Go("potal_root");
        PotalScript script = Add<PotalScript>(potal);
        Add<AudioSource>(potal);
        script._fade = Go("fade", potal, false);
        Add<SpriteRenderer>(script._fade);
        script._bgmClip = new AudioClip { name = "bgm" };
        script._firstScene = "Splash";

        Add<AdBanner>(Go("AdBanner"));
        GameObject video = Go("AdVideo");
        Add<AdVideo>(video);
        Add<AdfurikunMovieRewardUtility>(video);
        NendAdInterstitial_Interface nend = Add<NendAdInterstitial_Interface>(Go("NendAdInterstitial_Interface"));
        nend.androidApiKey = nend.iOSApiKey = new[] { "YOUR_NEND_API_KEY" };
        nend.androidSpotId = nend.iOSSpotId = new[] { "YOUR_NEND_SPOT_ID" };
        Add<GoogleAnalyticsV4>(Go("GAv4"));
    }

    static void BuildCache()
    {
        BUF buf = Add<BUF>(Go("CACHE"));
        buf.chara = Art("chara");
        buf.item = Art("item");
        buf.food = Art("food");
        buf.park = Art("park");
        buf.icon = Art("icon");
    }

    static void BuildMain()
    {
        GameObject root = Go("root");
        MAINsceneScript main = Add<MAINsceneScript>(root);
        MainRoot mainRoot = root.GetComponent<MainRoot>();
        ScreenShot shot = root.GetComponent<ScreenShot>();

        main._background = Img(root, "background").gameObject;
        main._background.GetComponent<Image>().sprite = LoadSprite(Path.Combine(AppContext.BaseDirectory, "Sprites", "park", "park_01.png"));
        mainRoot._canvas = root;

        mainRoot._ITEM_FRAME = Go("ITEM_FRAME", root);
        mainRoot._ITEM_TIMER = Go("ITEM_TIMER", root);
        for (int i = 0; i <= 4; i++)
        {
            Add<Button>(Img(mainRoot._ITEM_FRAME, "POS" + i).gameObject).transform.localPosition = new Vector3(-200f + 100f * i, -300f + 50f * i, 0f);
            if (i == 0) continue;
            Img(mainRoot._ITEM_TIMER, "POS" + i);
            Txt(mainRoot._ITEM_TIMER, "TEXT" + i);
        }
        mainRoot._BlueTimer = Blank("timer_blue");
        mainRoot._RedTimer = Blank("timer_red");
        mainRoot._GoldTimer = Blank("timer_gold");

        main._UIflower = Go("UI_FLOWER", root, y: 500f);
        Animator flowerAnimator = Add<UIflowerScript>(main._UIflower).GetComponent<Animator>();
        (flowerAnimator.eventBool, flowerAnimator.eventTime, flowerAnimator.eventMessage) = ("AddFlower", 1.0, "endAddFlower");
        Txt(main._UIflower, "FlowerVal");
        Txt(main._UIflower, "FlowerPlus");
        Img(main._UIflower, "FlowerIcon").transform.localPosition = new Vector3(-200f, 0f, 0f);

        main._UIMainButton = Go("UIMainButton", root);
        Button pheromone = Btn(main._UIMainButton, "Pheromone");
        pheromone.onClick.AddListener(main.openQueen);
        mainRoot._PheromoneButton = pheromone.gameObject;

        main._Queen = Panel(root, "Queen");
        main._QueenSuccess = Panel(root, "QueenSuccess");
        main._SELECT = Panel(root, "SELECT", "POS0", "POS1", "POS2", "POS3", "POS4");
        main._More1 = Panel(root, "More1");
        main._More2 = Panel(root, "More2", "Button1", "Button2");
        main._MoreSuccess = Panel(root, "MoreSuccess", "Button");
        main._MoreFailed = Panel(root, "MoreFailed", "Button");
        main._nendAD = Panel(root, "nendAD", "Button");
        main._nendADchoice = Panel(root, "nendADchoice", "Button1", "Button2");
        main._nendADchoiceEnd = Panel(root, "nendADchoiceEnd", "Button");
        foreach (var (panel, text) in new[] { (main._More2, "Text1"), (main._MoreSuccess, "Text"), (main._MoreFailed, "Text"), (main._nendADchoice, "Text1"), (main._nendADchoiceEnd, "Text1") })
        {
            Img(panel, "Actor");
            Txt(panel, text);
        }
        Img(main._More2, "Play1");
        Img(main._More2, "Play2");
        for (int i = 0; i <= 3; i++) Img(main._nendAD, "Icon" + i);
        main._play = new[] { Blank("play_1"), Blank("play_2"), Blank("play_3") };

        shot._mainSceneScript = main;
        shot._ScreenShot = Panel(root, "ScreenShot", "Button1", "Button2");
        shot._ScreenShotParts = Panel(root, "ScreenShotParts", "POS0", "POS1", "POS2", "POS3", "POS4");
        shot._ScreenShotFrame = Panel(root, "ScreenShotFrame");
        Img(shot._ScreenShotFrame, "Panel");
        for (int i = 0; i <= 4; i++)
        {
            ((RectTransform)Go("POS" + i, shot._ScreenShotFrame, width: 300f, height: 300f).transform).anchoredPosition = new Vector2(170f, 100f + 150f * i);
        }
        shot._ScreenShotAll = Panel(root, "ScreenShotAll");
        Go("POS", shot._ScreenShotAll, width: 640f, height: 1136f);
        shot._ScreenShotConf = Panel(root, "ScreenShotConf", "Button1", "Button2");
        Img(shot._ScreenShotConf, "PHOTO");
        shot._ScreenShotShare = Panel(root, "ScreenShotShare", "Button1", "Button2", "Button3", "Button4");

        main._UIparent = Go("UI", root);
        mainRoot._flowerSeal = Go("petal", Go("prefabs", root, false));
        Add<FlowerScript>(mainRoot._flowerSeal);
        Img(mainRoot._flowerSeal, "visual");
    }

    /// <summary>A shop row: name, price, picture, the buy/place button and the placed/place marks.</summary>
    static GameObject ShopParts(GameObject prefabs, bool visual)
    {
        GameObject parts = Go("Parts", prefabs);
        Txt(parts, "Name");
        Img(parts, "Flower");
        Txt(parts, "FlowerVal");
        Img(parts, "Image");
        if (visual) Img(parts, "Visual");
        Btn(parts, "Button0");
        Img(parts, "Button1");
        Img(parts, "Button2");
        return parts;
    }

    static GameObject ShopDialog(GameObject root, bool visual)
    {
        GameObject dialog = Panel(root, "Dialog");
        Txt(dialog, "Title");
        Txt(dialog, "FlowerVal");
        Img(dialog, "Item");
        if (visual) Img(dialog, "Visual");
        return dialog;
    }

    /// <summary>FOODscene and ITEMscene: the same layout; the item shop also shows each item's big picture, and four rows (eight items a page) where the food shop has two.</summary>
    static void BuildShop<TScene, TParts>(bool visual) where TScene : MonoBehaviour where TParts : MonoBehaviour
    {
        GameObject root = Go("root");
        dynamic shop = Add<TScene>(root);
        shop._SVcontent = ScrollContent(root, visual ? 4 : 2, 540f, 250f);
        Txt(root, "PageVal");
        shop._dialog = ShopDialog(root, visual);
        GameObject conf = Panel(root, "Conf");
        Txt(conf, "Text");
        shop._conf = conf;
        shop._UIparent = Go("UI", root);
        GameObject prefabs = Go("prefabs", root, false);
        GameObject parts = ShopParts(prefabs, visual);
        Add<TParts>(parts);
        shop._parts = parts;
        shop._dummy = Go("Dummy", prefabs);
    }

    static void BuildZukan()
    {
        GameObject root = Go("root");
        ZUKANsceneScript zukan = Add<ZUKANsceneScript>(root);
        zukan._SVcontent = ScrollContent(root, 3, 540f, 520f);
        Txt(root, "PageVal");
        Txt(root, "CompVal");
        zukan._dialog = Panel(root, "Dialog");
        foreach (string image in new[] { "Image1", "Image2", "Image3" }) Img(zukan._dialog, image);
        foreach (string text in new[] { "Title", "Text1", "Text2", "Text3", "Text4", "Text5" }) Txt(zukan._dialog, text);
        zukan._UIparent = Go("UI", root);
        GameObject prefabs = Go("prefabs", root, false);
        zukan._parts = Go("Parts", prefabs);
        Add<ZukanPartsScript>(zukan._parts);
        for (int i = 1; i <= 2; i++)
        {
            Img(zukan._parts, "Image" + i);
            Txt(zukan._parts, "Text" + i);
            Btn(zukan._parts, "Button" + i);
        }
        zukan._dummy = Go("Dummy", prefabs);
    }

    static void BuildAlbum()
    {
        GameObject root = Go("root");
        ALBUMsceneScript album = Add<ALBUMsceneScript>(root);
        album._SVcontent = ScrollContent(root, 3, 540f, 520f);
        Go("Page", root);
        Txt(root, "PageVal");
        album._UIparent = Go("UI", root);
        GameObject prefabs = Go("prefabs", root, false);
        album._parts = Img(prefabs, "Parts").gameObject;
        Add<AlbumPartsScript>(album._parts);
        Img(album._parts, "Image1");
        Img(album._parts, "Image2");
        album._dummy = Go("Dummy", prefabs);
    }

    static void BuildLogPush()
    {
        Add<LogPush>(Go("LogPush"));
        GameObject screen = Go("LogPushExample");
        LogPushExample example = Add<LogPushExample>(screen);
        InputField Field(string name) => Add<InputField>(Go(name, screen));
        Serialize(example, "tagK", Field("tagK"));
        Serialize(example, "stringKV", new[] { Field("stringK"), Field("stringV") });
        Serialize(example, "intKV", new[] { Field("intK"), Field("intV") });
        Serialize(example, "doubleKV", new[] { Field("doubleK"), Field("doubleV") });
        Serialize(example, "dateKV", new[] { Field("dateK"), Field("dateV") });
        Serialize(example, "currentK", Field("currentK"));
        Serialize(example, "deleteK", Field("deleteK"));
        Serialize(example, "consoleText", Txt(screen, "console"));
    }
}
