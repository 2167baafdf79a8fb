/*
 * Plays whole games through the start's commands: "press" for a button, "click" for a city or for
 * the road between two named cities, and "wait" for seconds of play. It then checks the map, the
 * cities and roads, the drug stock, the money and PlayerPrefs. Most tests begin with NewGame,
 * which leaves Avon as the base with the tutorial closed. The helpers City, Road, Stock and
 * Infected read the live scene, so each assertion sees the state left by the commands before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void NewGame_ClearsStockAndRoads_ContinueRestoresTheSave()
    {
        PlayerPrefs.SetInt("BoosterTypeRed", 7);
        Run("press Play", "press Easy");
        // The stored 7 shows that a new game resets the stock: every drug starts at 1.
        Assert.All(Enumerable.Range(0, 4), drug => Assert.Equal(1, Stock(drug)));
        Assert.Equal(100, Manager.scores);
        // Roads start at state 1. Buying one gives 2 and a city's death gives 3, as the later
        // tests check.
        Assert.All(Map.roads, road => Assert.Equal(1, road.StateSv));
        Assert.Equal(5, SaveManager.Instance.saveData.cities.Count);
        // The scene holds the city places out of order; each city still stands at its own.
        Assert.All(Map.cities, city => Assert.Equal(Map.map.citiTransforms.Single(t => t.name == city.name).position, city.transform.position));

        // Money traced: 100, less 30 for the road, plus 15 for the Green sold, gives the 85
        // checked after Continue. The one NextDay gives dayCount 1.
        Run("click Avon", "press Next", "press Next", "press Next", "press NextDay", "click Brent Eden", "press BuyRoad", "click Avon", "press SellGreen", "press CloseBase");
        var saved = Map.cities.Select(city => city.painRange.ToList()).ToList();
        Run("press Pause", "press MainMenu", "press Play", "press Continue");
        Assert.Equal(CityTipe.Base, City("Avon").type);
        Assert.Equal(2, Road("Brent", "Eden").StateSv);
        Assert.Equal(1, Map.dayCount);
        Assert.Equal(85, Manager.scores);
        Assert.Equal(0, Stock((int)DrugType.Green));
        // Continuing starts the saved day again, so its infection lands on top of the saved one.
        Assert.All(Map.cities, city => Assert.Equal(saved[Map.cities.IndexOf(city)], city.painRange.Take(saved[Map.cities.IndexOf(city)].Count)));
    }

    [Fact]
    public void BaseCity_FirstClickOpensItsRoadsAndStartsDayZeroUnderTheTutorial()
    {
        Run("press Play", "press Easy");
        Assert.True(Shown("ChooseBase"));
        Run("click Avon");
        Assert.Equal(CityTipe.Base, City("Avon").type);
        // Choosing Avon opens two of the five roads (state 2); the other three stay at 1.
        Assert.Equal(new[] { 2, 2, 1, 1, 1 }, Map.roads.Select(road => road.StateSv));
        // Day zero lands exactly one infection, on a neighbour of the base, and the day timer
        // stays stopped while the tutorial is shown.
        Assert.Single(Map.cities.SelectMany(city => city.painRange));
        Assert.Contains(Infected(), City("Avon").neiborCity);
        Assert.True(Shown("TutorialPopup"));
        Assert.False(Map.startDay);
    }

    [Fact]
    public void Tutorial_NextPagesThroughTheTextsThenStartsTheDay()
    {
        Run("press Play", "press Easy", "click Avon", "press Next");
        Assert.Equal("Click an infected city to send drugs by car along open roads, or by plane.", Host.Find<UnityEngine.UI.Text>("TutorText").text);
        Assert.True(Shown("TutorPage2") && !Shown("TutorPage1"));
        Run("press Next", "press Next", "wait 1");
        Assert.False(Shown("TutorialPopup"));
        Assert.True(Map.startDay);
        // The day lasts 60 seconds, so the range 58 to 59.1 allows a little over one second to
        // have passed.
        Assert.InRange(Map.timerDay, 58, 59.1f);
    }

    [Fact]
    public void Days_RunInScaledTime_LandInfection_DeliverHalfWay_CountDown()
    {
        NewGame();
        Run("click Derwent", "press BuildFactory", "press Pause", "wait 5");
        // Pause sets timeScale to 0 (see the buttons test), and the day runs in scaled time, so
        // five seconds of waiting leave the timer at 60.
        Assert.Equal(60, Map.timerDay);
        Run("press Resume", "wait 31");
        // Each stock starts at 1 and gains 1 from the delivery halfway through the day. Drug 0,
        // which Derwent's factory makes by default, gains 2 more: 1 + 1 + 2.
        Assert.Equal(new[] { 1 + 1 + 2, 2, 2, 2 }, Enumerable.Range(0, 4).Select(Stock));
        Assert.InRange(Map.timerDay, 28.9f, 29.1f);
        // 31 seconds into a 60-second day leave 29. The slider shows the time left as a fraction
        // of the day, 29 / 60.
        Assert.Equal(Map.timerDay / 60, Map.daySlider.fillAmount);
        int infections = Map.cities.Sum(city => city.painRange.Count);
        Run("press NextDay");
        // The press lands exactly the day-1 count from painData on top of the infections already
        // there.
        Assert.Equal(infections + SaveManager.Instance.painData[1].painEachDay, Map.cities.Sum(city => city.painRange.Count));
        for (int day = 2; day <= 24; day++)
            Run("press NextDay");
        // The first press plus 23 in the loop make 24 days, so 30 − 24 = 6 days show in white. The
        // 25th press shows 5, in red.
        Assert.Equal("6", Map.textDay.text);
        Assert.Equal(Color.white, Map.textDay.color);
        Run("press NextDay");
        Assert.Equal("5", Map.textDay.text);
        Assert.Equal(new Color(1, 0, 0, 1), Map.textDay.color);
    }

    [Fact]
    public void Roads_BoughtWhenAffordable_ElseTheNoMoneyPopup()
    {
        NewGame();
        Run("click Derwent", "press BuildFactory", "click Brent Eden");
        Assert.Equal("30", Map.roadCost.text);
        Run("press BuyRoad");
        Assert.Equal(2, Road("Brent", "Eden").StateSv);
        // Money traced: 100, less 60 for Derwent's factory (the factory test ends at 40), less 30
        // for this road, leaves 10, too little for the next road.
        Assert.Equal(10, Manager.scores);
        Run("click Clyde Derwent", "press BuyRoad");
        Assert.True(Shown("NoMoneyPopup"));
        Assert.Equal(1, Road("Clyde", "Derwent").StateSv);
        Run("press CloseNoMoney");
        // Closing the no-money popup keeps time stopped. Only closing the road window sets
        // timeScale back to 1, and the money stays unchanged.
        Assert.Equal(0, Time.timeScale);
        Run("press CloseRoad");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, Manager.scores);
    }

    [Fact]
    public void Factory_BuiltOnACleanCityMakingTheDrugChosenInTheWrappingWindow()
    {
        NewGame();
        Run("click Derwent", "wait 1", "press FactoryLess", "wait 1");
        // The drug choice wraps over the four drugs: Less from the first gives 3, and More from 3
        // gives 0.
        Assert.Equal(3, Map.windowScriptFabric.FabricSelect);
        Run("press FactoryMore", "wait 1");
        Assert.Equal(0, Map.windowScriptFabric.FabricSelect);
        Run("press FactoryLess", "wait 1", "press BuildFactory");
        Assert.Equal(CityTipe.Fabric, City("Derwent").type);
        Assert.Equal((int)DrugType.Yellow, City("Derwent").makeDrug);
        // Index 3 is Yellow, and the factory costs 60 of the 100.
        Assert.Equal(40, Manager.scores);
        Assert.Equal("fabric", City("Derwent").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void SendByCar_PreselectsTheNeedWithinStock_TakesTheShortestOpenWay_CuresAndPays()
    {
        NewGame();
        City city = Infected();
        // other is the drug index after need, wrapping 3 to 0. The extra dose of need gives the
        // city two infections.
        int need = city.painRange[0], other = (need + 1) % 4;
        city.AddVirus(need);
        Run("click " + city.name);
        // The window preselects one of the needed drug, which is all the stock holds.
        Assert.Equal(1, Map.sendDrudCount[need].CountSelect);
        Run("press More" + (DrugType)other, "press More" + (DrugType)other);
        // Other also has 1 in stock, so two More presses stop at 1 and two Less presses stop at 0.
        Assert.Equal(1, Map.sendDrudCount[other].CountSelect);
        Run("press Less" + (DrugType)other, "press Less" + (DrugType)other);
        Assert.Equal(0, Map.sendDrudCount[other].CountSelect);
        Assert.True(Shown("SendByCar"));
        Run("press SendByCar");
        Assert.Equal(0, Stock(need));
        Car car = Object.FindObjectOfType<Car>();
        // The infected city neighbours Avon, so the car's way is the base and then the city.
        Assert.Equal(new[] { "Avon", city.name }, car.wayThrowCity.Select(c => c.name));
        Run("wait 2");
        // After 2 seconds the car is still on its way. By 3 seconds it is destroyed, one dose is
        // cured and the reward is paid.
        Assert.Equal(2, city.painRange.Count);
        Run("wait 1");
        Assert.False(car);
        Assert.Equal(new[] { need }, city.painRange);
        Assert.Equal(100 + SaveManager.Instance.costData.reward, Manager.scores);
    }

    [Fact]
    public void SendByPlane_FliesStraightWhereNoRoadGoes_PaidOrRewarded()
    {
        NewGame();
        City("Derwent").AddVirus(0);
        Run("click Derwent");
        Assert.True(Shown("NoRoad") && !Shown("SendByCar"));
        Run("press SendByPlane");
        // Derwent has no open road from Avon, so only the plane is offered. It costs 20 (100 to
        // 80), and the cure pays 10 back.
        Assert.Equal(80, Manager.scores);
        Assert.Equal(new[] { "Avon", "Derwent" }, Object.FindObjectOfType<Car>().wayThrowCity.Select(c => c.name));
        Assert.Equal("plane", Object.FindObjectOfType<Car>().GetComponent<SpriteRenderer>().sprite.name);
        Run("wait 5");
        Assert.Empty(City("Derwent").painRange);
        Assert.Equal(90, Manager.scores);
        City("Derwent").AddVirus(1);
        Run("click Derwent", "press SendReward", "wait 5");
        Assert.Empty(City("Derwent").painRange);
        // SendReward sends the plane at no cost. The cure raises the money from 90 to 100, and
        // drug 1's stock is spent.
        Assert.Equal(100, Manager.scores);
        Assert.Equal(0, Stock(1));
    }

    [Fact]
    public void BaseShop_ShowsPricesAndSellsDrugsInStock()
    {
        NewGame();
        Run("click Avon");
        Assert.Equal("15", Map.textPrice[0].text);
        Run("press SellRed", "press SellRed");
        // Red sells for 15, and with one in stock only the first sale counts: 100 + 15 = 115.
        Assert.Equal(115, Manager.scores);
        Assert.Equal(0, Stock(0));
    }

    [Fact]
    public void CityDeath_AtItsLimit_KillsItsRoadsAndCars_LosesAtTheDifficultyCount()
    {
        NewGame("Medium");
        City derwent = City("Derwent");
        derwent.AddVirus(0);
        Run("click Derwent", "press SendReward");
        for (int i = 0; i < 3; i++)
            derwent.AddVirus(0);
        // Derwent holds one dose plus three, four in all, and stays a city. The fifth dose kills
        // it and destroys the car still flying there.
        Assert.Equal(CityTipe.City, derwent.type);
        derwent.AddVirus(0);
        Assert.Equal(CityTipe.Dead, derwent.type);
        Assert.False(Object.FindObjectOfType<Car>());
        // The dead city's roads go to state 3 and show the dead-road sprite.
        Assert.Equal(3, Road("Clyde", "Derwent").StateSv);
        Assert.Equal("road dead", Road("Derwent", "Eden").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Shown("LosePopup"));
        for (int i = 0; i < 5; i++)
            City("Eden").AddVirus(1);
        // Five doses kill Eden too. On Medium this second dead city brings the lose popup, and
        // ContinueGame is cleared.
        Assert.True(Shown("LosePopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("ContinueGame"));
    }

    [Fact]
    public void Day30_LostWithALivingInfectedCity_WonWithTheMoneyShownOtherwise()
    {
        NewGame();
        ReachDay30WithNoInfection();
        City("Eden").AddVirus(2);
        Run("press NextDay");
        // One living infected city at day 30 loses. After Restart, with Avon chosen again, a clean
        // run wins and shows the 100 starting money.
        Assert.True(Shown("LosePopup"));
        Run("press Restart", "click Avon");
        ReachDay30WithNoInfection();
        Run("press NextDay");
        Assert.True(Shown("WinPopup"));
        Assert.Equal("100", Manager.RespTextScores[0].text);

        static void ReachDay30WithNoInfection()
        {
            // Zeroing every day's infection and clearing every city lets 30 days pass with nothing
            // new landing.
            foreach (var day in SaveManager.Instance.painData)
                day.painEachDay = 0;
            foreach (var city in Map.cities)
                city.painRange.Clear();
            for (int day = 0; day < 30; day++)
                Run("press NextDay");
        }
    }

    [Fact]
    public void GameButtons_PauseRestartNextLevelMenuAndTheRest()
    {
        NewGame();
        var log = new System.IO.StringWriter();
        // Console output is captured here so the lines that MoreGames and Rate log can be read.
        System.Console.SetOut(log);
        AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        Run("press Pause", "press MoreGames", "press Rate");
        // Pause stops both time and the music, and Resume starts the music again.
        Assert.Equal(0, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Contains("Tap More Games PW", log.ToString());
        Assert.Contains("Tap Rate Game PW", log.ToString());
        Run("press Resume");
        Assert.True(music.isPlaying);
        Run("press BoosterTutor");
        Assert.True(Shown("BoosterTutorPopup") && !Shown("PausePopup"));
        // BoosterTutor replaces the pause popup and keeps time stopped. OpenMap then hides GameUI,
        // and Restart shows it again with ChooseBase.
        Assert.Equal(0, Time.timeScale);
        Run("press CloseBoosterTutor", "press Sound", "press OpenMap");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("ClickSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown("GameUI"));
        Run("press CloseMap", "press Pause", "press Restart");
        Assert.True(Shown("ChooseBase") && Shown("GameUI"));
        Assert.Equal(1, Time.timeScale);
        PlayerPrefs.SetInt("levelMax", 2);
        Manager.Win();
        Run("press NextLevel");
        // With levelMax set to 2, a win followed by NextLevel stores levelCurrent as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
        Run("press Pause", "press MainMenu");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void WayFinding_TakesTheShortestOpenWay_NeverOverClosedOrDeadRoads()
    {
        NewGame();
        Map.FindWayCitytoCity(City("Avon"), City("Derwent"), out bool found);
        // Before any road is bought, no open way leads from Avon to Derwent.
        Assert.False(found);
        Run("click Brent Eden", "press BuyRoad", "click Clyde Derwent", "press BuyRoad", "click Derwent Eden", "press BuyRoad");
        // With three roads bought, the shortest way runs through Clyde. Once Clyde is dead, the
        // way goes round through Brent and Eden.
        Assert.Equal(new[] { "Avon", "Clyde", "Derwent" }, Map.FindWayCitytoCity(City("Avon"), City("Derwent"), out found).Select(c => c.name));
        while (City("Clyde").type != CityTipe.Dead)
            City("Clyde").AddVirus(0);
        Assert.Equal(new[] { "Avon", "Brent", "Eden", "Derwent" }, Map.FindWayCitytoCity(City("Avon"), City("Derwent"), out found).Select(c => c.name));
    }
}
