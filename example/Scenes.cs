// The two scenes, Menu (build index 0) and Game (1), built as their scene files would hold them:
// only the objects, components, prefabs, blank placeholder sprites and button wiring that the
// scripts look up or bind, plus the map data.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// CityNames, cityPlaces and neighbors are parallel arrays: index i describes the same city in
    /// each.
    /// </summary>
    public static readonly string[] CityNames = { "Avon", "Brent", "Clyde", "Derwent", "Eden" };
    /// <summary>
    /// The two-argument Vector3 leaves z at 0, so Avon sits at (0, 4, 0).
    /// </summary>
    static readonly Vector3[] cityPlaces = { new Vector3(0, 4), new Vector3(4, 1), new Vector3(-4, 1), new Vector3(-2, -4), new Vector3(2, -4) };
    /// <summary>
    /// Each link is listed from both ends, making one ring of five links:
    /// Avon–Brent–Eden–Derwent–Clyde–Avon.
    /// </summary>
    static readonly int[][] neighbors = { new[] { 1, 2 }, new[] { 0, 4 }, new[] { 0, 3 }, new[] { 2, 4 }, new[] { 1, 3 } };
    /// <summary>
    /// Names are in DrugType order, so index i of every per-drug array built below belongs to drug
    /// (DrugType)i, with 0 being Red.
    /// </summary>
    static readonly string[] drugNames = Enum.GetNames(typeof(DrugType));

    public static void BuildMenu()
    {
        // Its Start invokes the load listeners added through GBNHZinit.AddOnLoadListener.
        Make("GBNHZinit", null, typeof(GBNHZinit));
        var menu = Add<MenuManager>("MenuManager", null);
        // The chained assignment stores the object in MenuManager and keeps it for parenting the
        // widgets below.
        var main = menu.popupMainMenu = Make("MainMenu", null);
        menu.textMoney = AddText("Money", main);
        AddButton("Play", main, menu.btnPlay);
        AddButton("Map", main, menu.OpenMap);
        AddButton("Quit", main, menu.btnQuit);
        var settings = Add<SettingManager>("Settings", main);
        settings.soundSlider = Add<Slider>("SoundSlider", settings.gameObject);
        settings.musicSlider = Add<Slider>("MusicSlider", settings.gameObject);
        var levels = menu.popupLevels = AddPopup("Levels", null);
        for (int i = 0; i < 3; i++)
        {
            // The copy gives each lambda its own value; a for variable is shared, so capturing i
            // would make every button call btnLevel(3).
            int level = i;
            AddButton(((GameDifficultly)i).ToString(), levels, () => menu.btnLevel(level));
        }
        // Levels and ContinuePopup both hold a Back button; press searches active objects only, so
        // it reaches the one in the popup on screen.
        AddButton("Back", levels, menu.btnMenu);
        var continuePopup = menu.popupContinue = AddPopup("ContinuePopup", null);
        AddButton("Continue", continuePopup, menu.Continue);
        // NewGame swaps the Continue popup for the Levels popup directly, without a MenuManager
        // call.
        AddButton("NewGame", continuePopup, () => { continuePopup.SetActive(false); levels.SetActive(true); });
        AddButton("Back", continuePopup, () => { continuePopup.SetActive(false); menu.btnMenu(); });
        menu.popupAddShop = AddPopup("AddShop", null);
        // AddPopup's other overload hides a ready-made object, here a Text at the root.
        menu.popupLoading = AddPopup(AddText("Loading", null, "Loading...").gameObject);
        menu.textLoadingLevel = AddPopup(AddText("LoadingMap", null, "Loading the map...").gameObject);
    }

    public static void BuildGame()
    {
        var gm = Make("GameManager", null, typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
        var save = Add<SaveManager>("SaveManager", null);
        // Indexed by GameDifficultly: countCityDieToLose is 3 for Easy, 2 for Medium and 1 for
        // Hard.
        save.diffData = new[] { 3, 2, 1 }.Select(n => new DiffData { countCityDieToLose = n }).ToArray();
        var drugs = Add<DrugController>("DrugController", null);
        // One Drug per DrugType, its type set from the index.
        drugs.drugs = drugNames.Select((name, i) => new DrugController.Drug { type = (DrugType)i }).ToArray();
        // Its name matches the string the Sound button passes to SoundPlay.
        Make("ClickSound", null, typeof(AudioSource));
        var map = Make("MapController", null, typeof(AudioSource), typeof(MapController)).GetComponent<MapController>();
        map.audio = map.GetComponent<AudioSource>();
        BuildMap(map);

        var ui = gm.GameUI = Make("GameUI", null);
        gm.textMoney = AddText("Money", ui);
        // The stock texts are in DrugType order, so ChangeParam fills textDrugs[i] from
        // drugs[i].count.
        gm.textDrugs = drugNames.Select(name => AddText("Stock" + name, ui)).ToArray();
        map.textDay = AddText("DaysLeft", ui);
        // DayBar is an Image; the show command prints its fill only while it is below 1.
        map.daySlider = Add<Image>("DayBar", ui);
        AddButton("Pause", ui, () => gm.ButtonPause(true));
        AddButton("NextDay", ui, map.debugNextDay);
        AddButton("OpenMap", ui, gm.OpenMap);
        AddButton("BoosterTutor", ui, () => gm.TutorBoosterStart(true));
        AddButton("Sound", ui, () => gm.SoundPlay("ClickSound"));
        // Made at the root, so hiding GameUI or a popup does not hide it from press.
        AddButton("CloseMap", null, gm.LoadNeedLevel);
        map.popupPreTutorial = AddPopup(AddText("ChooseBase", ui, "Click a city to make it your base").gameObject);

        var pause = gm.PopupPause = map.popupPause = AddPopup("PausePopup", ui);
        AddButton("Resume", pause, () => gm.ButtonPause(false));
        AddButton("MoreGames", pause, gm.TapMoreGames);
        AddButton("Rate", pause, gm.TapRateGame);
        var win = gm.PopupWin = AddPopup("WinPopup", ui);
        gm.RespTextScores = new[] { AddText("Earned", win) };
        AddButton("NextLevel", win, gm.ButtonNextLevel);
        var lose = gm.PopupLose = AddPopup("LosePopup", ui);
        gm.losetext = AddText("Hint", lose);
        gm.hintLose = new List<string> { "Open roads early: cars cost nothing." };
        // Each of the three popups gets its own Restart and MainMenu; the repeated names are told
        // apart only by which popup is active.
        foreach (var popup in new[] { pause, win, lose })
        {
            AddButton("Restart", popup, gm.ButtonRestart);
            AddButton("MainMenu", popup, gm.ButtonMainMenu);
        }
        var booster = gm.PopupTutuorBooster = AddPopup("BoosterTutorPopup", ui);
        AddText("BoosterText", booster, "Sell spare drugs at your base for money.");
        AddButton("CloseBoosterTutor", booster, () => gm.TutorBoosterStart(false));

        var tutorial = map.popupTutorial = AddPopup("TutorialPopup", ui);
        // Tutor sits on the tutorial popup object itself, so its pages and text are children of
        // that object.
        var tutor = gm.tutor = tutorial.AddComponent<Tutor>();
        tutor.tutorText = new[]
        {
            "Each day infection lands on cities. A city with too much of it dies.",
            "Click an infected city to send drugs by car along open roads, or by plane.",
            "Buy roads, and build factories on clean cities. Hold out for 30 days."
        };
        // One empty page object per tutor text; i + 1 makes the names one-based, TutorPage1 to
        // TutorPage3.
        tutor.tutorWindows = tutor.tutorText.Select((text, i) => Make("TutorPage" + (i + 1), tutorial)).ToArray();
        tutor.textTutor = AddText("TutorText", tutorial);
        AddButton("Next", tutorial, tutor.NextPage);

        var noMoney = map.popupNoMoney = AddPopup("NoMoneyPopup", ui);
        AddText("NoMoneyText", noMoney, "Not enough money");
        // The popup is hidden here before MapController.CloseNoMoney runs.
        AddButton("CloseNoMoney", noMoney, () => { noMoney.SetActive(false); map.CloseNoMoney(); });

        var road = map.popupRoad = AddPopup("RoadPopup", ui);
        map.roadCost = AddText("RoadCost", road);
        AddButton("BuyRoad", road, map.btnBuildRoad);
        AddClose("CloseRoad", road, map);

        var fabric = map.popupBuildFabric = AddPopup("FabricPopup", ui);
        map.fabricCost = AddText("FabricCost", fabric);
        var window = map.windowScriptFabric = fabric.AddComponent<WindowScriptFabric>();
        // One sprite per drug in DrugType order, such as "factory Red" and "factory back Red".
        window.fabricSprite = drugNames.Select(name => Blank("factory " + name)).ToArray();
        window.fabribackcSprite = drugNames.Select(name => Blank("factory back " + name)).ToArray();
        window.fabricOldBackImage = Add<Image>("OldFactoryBack", fabric);
        window.fabricOldImage = Add<Image>("OldFactory", fabric);
        window.fabricNewBackImage = Add<Image>("NewFactoryBack", fabric);
        window.fabricNewImage = Add<Image>("NewFactory", fabric);
        window.less = Add<Button>("FactoryLess", fabric);
        window.more = Add<Button>("FactoryMore", fabric);
        AddButton("BuildFactory", fabric, map.btnBuildFabric);
        AddClose("CloseFactory", fabric, map);

        var shop = map.popupBase = AddPopup("BasePopup", ui);
        map.textPrice = drugNames.Select(name => AddText("Price" + name, shop)).ToArray();
        for (int i = 0; i < drugNames.Length; i++)
        {
            // The same per-iteration copy as in BuildMenu, so each Sell button sells its own drug
            // index.
            int drug = i;
            AddButton("Sell" + drugNames[i], shop, () => drugs.SellBooster(drug));
        }
        AddClose("CloseBase", shop, map);

        var send = map.popupSendDrug = AddPopup("SendPopup", ui);
        map.planeCost = AddText("PlaneCost", send);
        map.sendDrudCount = drugNames.Select(name =>
        {
            // Each counter object carries a Text and a SendDrug, with Less and More buttons as
            // children, for example SendRed, LessRed and MoreRed.
            var counter = Make("Send" + name, send, typeof(Text), typeof(SendDrug)).GetComponent<SendDrug>();
            counter.less = Add<Button>("Less" + name, counter.gameObject);
            counter.more = Add<Button>("More" + name, counter.gameObject);
            return counter;
        }).ToArray();
        // The car button is kept so that the same Button is both buttonSendByCar's object and
        // buttonSend[0].
        var byCar = AddButton("SendByCar", send, () => map.btnSendDrug(true));
        map.buttonSendByCar = byCar.gameObject;
        map.magageBuildCar = AddText("NoRoad", send, "No open road there: send by plane").gameObject;
        // The order is car, plane, reward; imageSend below is built in the same order, so
        // imageSend[i] is the Image on buttonSend[i]'s object.
        map.buttonSend = new[] { byCar, AddButton("SendByPlane", send, () => map.btnSendDrug(false)), AddButton("SendReward", send, map.btnSendDrugReward) };
        map.imageSend = map.buttonSend.Select(button => (Graphic)button.gameObject.AddComponent<Image>()).ToArray();
        AddClose("CloseSend", send, map);
    }

    /// <summary>The map data, the places of its cities, the prefabs and their parents.</summary>
    static void BuildMap(MapController map)
    {
        // Neighbour lists are copied with ToList, so the collection does not share the static
        // arrays.
        map.citiesRef = new CityCollection
        {
            name = "Cities",
            city = CityNames.Select((name, i) => new CityCollection.CityRef { name = name, neighbor = neighbors[i].ToList() }).ToList()
        };
        map.map = Add<Map>("Map", null);
        // The scene holds the places in another order than the collection; MapController sorts them.
        foreach (int i in Enumerable.Range(0, CityNames.Length).Reverse())
        {
            // Range(0, 5).Reverse() yields 4 down to 0, so citiTransforms starts with Eden and
            // ends with Avon; each place is named after its city.
            var place = Make(CityNames[i], map.map.gameObject).transform;
            place.position = cityPlaces[i];
            map.map.citiTransforms.Add(place);
        }
        map.cityParent = Make("Cities", null).transform;
        map.roadParent = Make("Roads", null).transform;
        map.carParent = Make("Cars", null).transform;

        map.cityPrafab = Prefab<City>("City", typeof(SpriteRenderer));
        // Lower-cased enum names in CityTipe order (city, base, fabric, dead), so City.ShowState's
        // typeSprites[(int)type] picks the type's sprite.
        map.cityPrafab.typeSprites = Enum.GetNames(typeof(CityTipe)).Select(type => Blank(type.ToLower())).ToArray();
        // City.ShowState writes the infection count to the first Text found on the city or below
        // it, which is this child.
        Engine.MakePrefab(AddText("Infected", map.cityPrafab.gameObject).gameObject);
        map.roadPrefab = Prefab<Road>("Road", typeof(SpriteRenderer));
        // The closed-road sprite is also the renderer's starting sprite; road sprites are 20 wide
        // against the default 100.
        map.roadPrefab.spriteRoadClose = map.roadPrefab.GetComponent<SpriteRenderer>().sprite = Blank("road closed", 20);
        map.roadPrefab.spriteRoadOpen = Blank("road open", 20);
        map.roadPrefab.spriteRoadDelete = Blank("road dead", 20);
        map.carPrefab = Prefab<Car>("Car", typeof(SpriteRenderer));
        map.carPrefab.spriteCar = Blank("car");
        map.carPrefab.spritePlane = Blank("plane");
        map.infoText = Prefab<InfoText>("InfoText", typeof(Text));
    }

    /// <summary>
    /// A null parent leaves the object at the scene root; the given component types are added as it
    /// is made.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// The other component comes first, then T; the object is passed to Engine.MakePrefab before T
    /// is returned.
    /// </summary>
    static T Prefab<T>(string name, Type other) where T : Component
    {
        var prefab = Make(name, null, other, typeof(T));
        Engine.MakePrefab(prefab);
        return prefab.GetComponent<T>();
    }

    /// <summary>
    /// An empty default text prints as "" in the show command.
    /// </summary>
    static Text AddText(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button AddButton(string name, GameObject parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject AddPopup(string name, GameObject parent) => AddPopup(Make(name, parent));

    static GameObject AddPopup(GameObject popup)
    {
        popup.SetActive(false);
        return popup;
    }

    /// <summary>A close button: hides its popup, then lets time run again.</summary>
    static void AddClose(string name, GameObject popup, MapController map)
        => AddButton(name, popup, () => { popup.SetActive(false); map.btnContinue(); });

    /// <summary>
    /// A sprite with only a name and a rectangle of width by 100; no texture is given.
    /// </summary>
    static Sprite Blank(string name, float width = 100) => new Sprite { name = name, textureRect = new Rect(0, 0, width, 100) };
}
