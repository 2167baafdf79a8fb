/*
 * Runs the map scene of a 30-day game: it builds cities and roads from saved data, counts down
 * each day, spreads infection and adds drugs from the base and factories. It also handles map
 * clicks, which open the road, factory, shop and send-drug popups. The shared state is the
 * SaveManager save data and the roadState matrix: roads are built from it at start, purchases and
 * city deaths write to it, path finding reads it, and Save writes it back after most changes.
 * Start must run SortingTransformCity, then LoadCityParam, then InstantiateRoadAndRefs, because
 * cities take their positions and road ends by index. Popups pause the game through
 * Time.timeScale, and openAnyWindow blocks map clicks while any popup is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// Square matrix of road states indexed by the position of cities in the cities list: 0 is no
    /// road, 1 a closed road that can be bought, 2 an open road and 3 a road of a dead city. Every
    /// change the code makes writes both [i,j] and [j,i].
    /// </summary>
    private int[,] roadState;
    private bool inited;

    #region popup
    public GameObject popupPause;
    public GameObject popupNoMoney;
    #endregion

    #region Tutor
    public GameObject popupTutorial;
    public GameObject popupPreTutorial;
    public MyCityEvent cityDieEvent;
    public bool tutorIsRuN = false;
    #endregion

    #region Car

    [Header("Car")]
    public Car carPrefab;
    public Transform carParent;

    #endregion Car

    #region Road
    [Header("Road")]
    public Road roadPrefab;

    public List<Road> roads;
    public Transform roadParent;
    public GameObject popupRoad;
    public Text roadCost;
    #endregion Road
    #region SendDrug
    public GameObject buttonSendByCar;
    public GameObject magageBuildCar;
    public Button[] buttonSend;
    public Graphic[] imageSend;
    #endregion

    #region City
    [Header("City")]
    public City cityPrafab;
    public List<City> cities;
    public Transform cityParent;
    public GameObject popupSendDrug;
    public Text planeCost;
    public InfoText infoText;
    /// <summary>
    /// Route from the base to the last clicked city, set by ClickedCity and read by SendDrug. When
    /// no open road path exists it holds only the two end cities.
    /// </summary>
    private List<City> way;
    /// <summary>
    /// One selector per drug type, in the same order as DrugController drugs, so index i means drug
    /// i in both.
    /// </summary>
    public SendDrug[] sendDrudCount;
    /// <summary>
    /// Stays null until the player clicks a first city. While it is null the day does not start and
    /// roads cannot be bought.
    /// </summary>
    private City baseCity;
    #endregion City
    #region Fabric

    [Header("Fabric")]
    public GameObject popupBuildFabric;
    public Text[] textPrice;
    public GameObject popupBase;
    public WindowScriptFabric windowScriptFabric;
    public Text fabricCost;

    #endregion Fabric

    #region Map data

    [Header("Map data")]
    public CityCollection citiesRef;

    public Map map;
    #endregion Map date

    /// <summary>
    /// Element pressed in MouseDown. MouseUp acts only when the release is on this same element,
    /// and the buy and build buttons cast it to Road or City.
    /// </summary>
    ActiveMapElement clickedElem;

    #region Day
    [Header("Day")]
    public float timerDay;
    /// <summary>
    /// Countdown in scaled seconds to the next drug delivery from the base and the factories.
    /// </summary>
    public float drugTime;
    public float dayLenght;
    public int dayCount;
    public bool startDay;
    public Text textDay;
    public Image daySlider;

    #endregion Day

    #region Diff
    [Header("Diff")]
    [SerializeField]
    private int dieCityToLose;
    /// <summary>
    /// Dead cities so far, counted from the save on load and increased in CityDie.
    /// </summary>
    private int currentDieCity;
    #endregion Diff

    #region Sound
    [Header("Sound")]
    public AudioSource audio;
    public AudioClip drugSend;
    public AudioClip startDya;

    #endregion Sound

    void Start()
    {
        // GM must be found before Initialize, which clears and adds money through it.
        GM = FindObjectOfType<BaseSceneManager>();
        Initialize();
    }
    #region Tutor
    /// <summary>
    /// Called by Tutor after its last page. It only resumes the day already started, which the
    /// first-run tutorial held by clearing startDay.
    /// </summary>
    public void TutorEnd()
    {
        GBNHZshow.Instance.Show("missiontrigger1");
        tutorIsRuN = false;
        startDay = true;
    }
    #endregion Tutor
    #region SendDrug
    /// <summary>
    /// Sums the selected amounts over all drug selectors. The send buttons work and their images
    /// are opaque only when at least one unit is chosen; otherwise the images are drawn at half
    /// alpha.
    /// </summary>
    public void UpdateCountSendDrug()
    {
        var CountSelect = 0;
        foreach (var item in sendDrudCount)
        {
            CountSelect += item.CountSelect;
        }
        foreach (var item in buttonSend)
        {
            item.interactable = CountSelect > 0;
        }
        foreach (var item in imageSend)
        {
            item.color = CountSelect <= 0 ? new Color(1, 1, 1, 0.5f) : Color.white;
        }
    }
    #endregion SendDrug

    #region Day
    private void Update()
    {
        // Both timers run only while startDay is set, so they stop during the tutorial and after
        // the game ends. Popups also pause them, because deltaTime follows Time.timeScale.
        if (startDay)
        {
            if (timerDay > 0)
            {
                timerDay -= Time.deltaTime;
                // Fill is the remaining share of the day, e.g. 15 of 60 seconds left gives 0.25.
                daySlider.fillAmount = timerDay / dayLenght;
            }
            else
            {
                EndDay();
            }
            if (drugTime > 0)
            {
                drugTime -= Time.deltaTime;
            }
            else
            {
                // Later deliveries come every 100 scaled seconds; only the first one of a day is
                // tied to the day length, through StartNewDay.
                drugTime = 100;
                AddDrugByFabric();
            }
        }
    }
    #endregion Day
    #region Controller
    private void Initialize()
    {
        // LoadCityParam places cities by index, so the map transforms must be sorted into
        // reference order first.
        SortingTransformCity();
        // ContinueGame 0 means no game in progress. Stock and money are reset, AddDrug is called
        // once for each drug type 0 to 3, 100 money is given, and a fresh save is written before
        // it is loaded.
        if (PlayerPrefs.GetInt("ContinueGame", 0) == 0)
        {
            PlayerPrefs.SetInt("ContinueGame", 1);
            DrugController drugController = DrugController.Instanse;
            drugController.ClearDrug();
            GM.ClearMoney();
            for (int i = 0; i < 4; i++)
            {
                drugController.AddDrug(i);
            }
            GM.AddMoney(100);
            CreateSaveData();
        }
        currentDieCity = 0;
        LoadCityParam();
        // Needs roadState, which LoadCityParam takes from the save.
        InstantiateRoadAndRefs();
        dayLenght = SaveManager.Instance.timeData.longDay;
        dayCount = SaveManager.Instance.saveData.raund;
        dieCityToLose = SaveManager.Instance.diffData[PlayerPrefs.GetInt("DiffSelect", 0)].countCityDieToLose;
        Save();
        // A saved base means a game in progress, so the day starts at once. Without a base, the
        // pre-tutorial popup asks the player to pick one.
        if (baseCity != null)
            StartNewDay();
        else
            popupPreTutorial.SetActive(true);
    }

    /// <summary>
    /// Pauses the game. After day 30 it decides the result; otherwise it advances the counter and
    /// starts the next day.
    /// </summary>
    private void EndDay()
    {
        startDay = false;
        Time.timeScale = 0;
        if (dayCount == 30)
        {
            startDay = false;
            PlayerPrefs.SetInt("ContinueGame", 0);
            foreach (var city in cities)
            {
                // Any living city still carrying infection at the end of day 30 loses the game. It
                // is a win only if none does.
                if (city.painRange.Count > 0 && city.type != CityTipe.Dead)
                {

                    ((GameManager)GM).Lose(true);
                    return;
                }
            }
            ((GameManager)GM).Win();
        }
        else
        {
            dayCount++;
            StartNewDay();
        }
    }
    private void DayVirus()
    {
        // Makes painData[dayCount].painEachDay infections. On day 0 each one goes to a random
        // neighbor of the base; on later days any city can be picked.
        for (int i = 0; i < SaveManager.Instance.painData[dayCount].painEachDay; i++)
        {
            if (dayCount == 0)
                AddVirus(baseCity);
            else
                AddVirus();
        }
    }

    private void StartNewDay()
    {
        audio.clip = startDya;
        audio.Play();
        DayVirus();
        // Shows the days left, e.g. dayCount 26 shows 4 in red, since fewer than 6 remain.
        textDay.text = (30 - dayCount).ToString();
        if (30 - dayCount < 6)
            textDay.color = Color.red;
        Time.timeScale = 1;
        timerDay = dayLenght;
        // The first delivery comes halfway through the day.
        drugTime = timerDay / 2;
        startDay = true;
    }
    public void debugNextDay()
    {
        EndDay();
    }

    public void AddDrugByFabric()
    {
        DrugController drugController = DrugController.Instanse;
        // The base calls AddDrug for each drug type 0 to 3 and shows a label of 1 for each one.
        // The labels are offset along x by (2 - i) * 3, which gives +6, +3, 0 and -3 so they do
        // not overlap.
        for (int i = 0; i < 4; i++)
        {
            drugController.AddDrug(i);
            Instantiate(infoText, baseCity.transform.position + Vector3.up * 2 + Vector3.left * (i - 2) * 3,
              Quaternion.identity).SetDrugToShow(i, 1);
        }

        // Each factory adds drugForDay units of its own drug type.
        foreach (var city in cities)
        {
            if (city.type == CityTipe.Fabric)
            {
                drugController.AddDrug(city.makeDrug, SaveManager.Instance.timeData.drugForDay);
                Instantiate(infoText, city.transform.position + Vector3.up * 2,
                  Quaternion.identity).SetDrugToShow(city.makeDrug, SaveManager.Instance.timeData.drugForDay);
            }
        }
    }
    public void AddVirus()
    {
        // Random.Range with int bounds excludes the upper bound, so the virus type is 0 to 3,
        // matching the four drug types.
        cities.RandomItem().AddVirus(UnityEngine.Random.Range(0, 4));
        Save();
    }
    public void AddVirus(City city)
    {
        // Infects a random neighbor of the given city, not the city itself.
        city.neiborCity.RandomItem().AddVirus(UnityEngine.Random.Range(0, 4));
        Save();
    }
    #endregion Controller

    #region WorkWIthData

    /// <summary>
    /// Builds one City per saved entry. Entry i takes its name from citiesRef.city[i] and its
    /// position from map.citiTransforms[i], so these lists must share the save's order.
    /// </summary>
    private void LoadCityParam()
    {
        cities = new List<City>();
        SaveManager.Instance.LoadData();
        SaveContainer data = SaveManager.Instance.saveData;
        roadState = data.roads;
        for (int i = 0; i < data.cities.Count; i++)
        {
            City city = Instantiate(cityPrafab, cityParent);
            city.SetCallbacks(MouseDown, MouseUp);
            city.SetDieLisener(CityDie);
            city.controller = this;
            city.name = citiesRef.city[i].name;
            city.gameObject.name = city.name;
            city.Initialization(data.cities[i]);
            city.transform.position = map.citiTransforms[i].position;
            if (city.type == CityTipe.Dead)
                currentDieCity++;
            cities.Add(city);
        }
        // Null when the save has no base yet, which Initialize uses to show the pre-tutorial.
        baseCity = cities.FirstOrDefault(p => p.type == CityTipe.Base);

    }

    /// <summary>
    /// Creates one Road per city pair with a nonzero state. Only i &lt; j is taken, so the
    /// symmetric matrix yields each road once. Both ends get the road and each other as neighbors,
    /// and globalNumber is set to the list index, which path finding uses to read roadState.
    /// </summary>
    private void InstantiateRoadAndRefs()
    {
        if (roads == null)
            roads = new List<Road>();

        for (int i = 0; i < cities.Count; i++)
        {
            for (int j = 0; j < cities.Count; j++)
            {
                if (roadState[i, j] == 0) continue;
                if (i < j)
                {
                    Road road = Instantiate(roadPrefab, roadParent);
                    road.SetCallbacks(MouseDown, MouseUp);
                    road.SetRotateAndScale(cities[i].transform.position, cities[j].transform.position);
                    road.from = cities[i];
                    road.State(roadState[i, j]);
                    road.to = cities[j];
                    roads.Add(road);
                    cities[i].roadsOut.Add(road);
                    cities[j].roadsOut.Add(road);
                    cities[i].neiborCity.Add(cities[j]);
                    cities[j].neiborCity.Add(cities[i]);
                    cities[i].globalNumber = i;
                    cities[j].globalNumber = j;
                }
            }
        }
    }

    /// <summary>
    /// Moves each transform whose GameObject name equals citiesRef.city[i].name to index i. The
    /// break ends the enumeration right after the list is modified.
    /// </summary>
    private void SortingTransformCity()
    {
        for (int i = 0; i < citiesRef.city.Count; i++)
        {
            foreach (var item in map.citiTransforms)
            {
                if (item.gameObject.name == citiesRef.city[i].name)
                {
                    map.citiTransforms.Remove(item);
                    map.citiTransforms.Insert(i, item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Writes 1, a closed road, to roadState[i, n] for each neighbor n listed for city i. Roads are
    /// built only from entries with i &lt; j, so a road appears when the lower-numbered city lists
    /// the higher one. Each city starts from a default CityParam, and the round resets to 0.
    /// </summary>
    private void CreateSaveData()
    {
        SaveContainer data = SaveManager.Instance.saveData;
        data.cities.Clear();
        roadState = new int[citiesRef.cityCount, citiesRef.cityCount];
        for (int i = 0; i < citiesRef.cityCount; i++)
        {
            foreach (var item in citiesRef.city[i].neighbor)
            {
                roadState[i, item] = 1;
            }
            data.cities.Add(new CityParam());
        }
        data.roads = roadState;
        data.raund = 0;
        SaveManager.Instance.SaveData();
    }
    #endregion

    /// <summary>
    /// The money is rewardCount times the configured reward, e.g. 3 units at a reward of 10 give
    /// 30. It is shown as a floating label above the city.
    /// </summary>
    public void AddRewardForDrug(City city,int rewardCount)
    {
        int reward = rewardCount * SaveManager.Instance.costData.reward;
        GM.AddMoney(reward);
        Instantiate(infoText, city.transform.position + Vector3.up * 2,
              Quaternion.identity).SetMoney(reward);
        Debug.Log("Add money"+reward);
    }
    /// <summary>
    /// Rebuilds the city list in the order of cities, so save index i matches citiesRef and the map
    /// transforms at index i on the next load.
    /// </summary>
    public void Save()
    {
        SaveContainer data = SaveManager.Instance.saveData;

        data.raund = dayCount;
        data.roads = roadState;
        data.cities = new List<CityParam>();
        for (int i = 0; i < cities.Count; i++)
        {
            data.cities.Add(cities[i].SaveBySell());
        }
        SaveManager.Instance.SaveData();

    }



    #region callBack
    /// <summary>
    /// Presses are ignored while a popup is open. The mouse position is kept so MouseUp can tell a
    /// click from a drag.
    /// </summary>
    void MouseDown(ActiveMapElement mapElem)
    {
        if (!openAnyWindow())
        {
            clickedElem = mapElem;
            clickedPos = Input.mousePosition;
        }

    }
    void MouseUp(ActiveMapElement mapElem)
    {
        if (clickedElem == mapElem)
        {
            // Counts as a click only if the pointer moved less than 20 pixels between press and
            // release.
            if ((clickedPos - Input.mousePosition).magnitude < 20 && !openAnyWindow())
            {
                // Only closed roads (state 1) can be bought, and only once a base exists. The
                // popup pauses the game.
                if (mapElem is Road && ((Road)mapElem).StateSv == 1 && baseCity != null)
                {
                    popupRoad.SetActive(true);
                    Time.timeScale = 0;
                    roadCost.text = SaveManager.Instance.costData.road.ToString();
                }
                if (mapElem is City)
                {
                    // The first city clicked becomes the base. Its roads open in both matrix
                    // directions so paths from the base can start, and the first day begins.
                    if (baseCity == null)
                    {
                        baseCity = (City)mapElem;
                        baseCity.type = CityTipe.Base;
                        baseCity.ShowState();
                        foreach (var item in ((City)mapElem).roadsOut)
                        {
                            item.OpenRoad(true);
                            roadState[cities.IndexOf(item.from), cities.IndexOf(item.to)] = 2;
                            roadState[cities.IndexOf(item.to), cities.IndexOf(item.from)] = 2;
                        }
                        popupPreTutorial.SetActive(false);
                        StartNewDay();
						// On the first run the tutorial is shown, and the day timer is held by
						// clearing startDay until TutorEnd.
						if (PlayerPrefs.GetInt("FirstTutorShow", 0) == 0)
						{
							PlayerPrefs.SetInt("FirstTutorShow", 1);
							popupTutorial.SetActive(true);
							tutorIsRuN = true;
							startDay = false;
						}
                        Save();

                        return;
                    }
                    ClickedCity((City)mapElem);
                }
            }
        }
    }
    /// <summary>
    /// Marks every road of the dead city as dead, both in its sprite and in the matrix, so path
    /// finding skips them. Reaching dieCityToLose dead cities loses the game. The event lets cars
    /// already on the way react.
    /// </summary>
    void CityDie(City diedCity)
    {
        foreach (var road in diedCity.roadsOut)
        {
            road.DeadRaod(true);
        }
        foreach (var item in diedCity.neiborCity)
        {
            roadState[item.globalNumber, diedCity.globalNumber] = 3;
            roadState[diedCity.globalNumber, item.globalNumber] = 3;
        }
        currentDieCity++;
        if (currentDieCity >= dieCityToLose)
        {
            PlayerPrefs.SetInt("ContinueGame", 0);
            ((GameManager)GM).Lose(false);
            startDay = false;
        }
        cityDieEvent.Invoke(diedCity);
        Save();
    }
    #endregion callBack
    bool openAnyWindow()
    {
        // True while any of the seven popups is shown. Map clicks and CloseNoMoney check it.
        return popupRoad.activeSelf || popupBase.activeSelf || popupSendDrug.activeSelf || popupBuildFabric.activeSelf ||
         popupPause.activeSelf || popupTutorial.activeSelf || popupNoMoney.activeSelf;
    }

    #region city
    /// <summary>
    /// Breadth-first search from the start city over open roads (state 2), recording in dic the
    /// step at which each city was first reached; it stops as soon as the target is reached. The
    /// path is then rebuilt backward from the target, each time taking a neighbor recorded one step
    /// earlier over an open road.
    /// </summary>
    public List<City> FindWayCitytoCity(City from, City to, out bool wayFaund)
    {
        wayFaund = false;
        List<City> way = new List<City>();
        Dictionary<City, int> dic = new Dictionary<City, int>();
        List<City> addCities = new List<City>();
        List<City> buffer = new List<City>();
        buffer.Add(from);
        int step = 0;
        dic.Add(from, step);
        while (buffer.Count > 0)
        {
            step++;
            for (int i = 0; i < buffer.Count; i++)
            {
                foreach (var item in buffer[i].neiborCity)
                {
                    if (roadState[buffer[i].globalNumber, item.globalNumber] == 2 && !dic.ContainsKey(item))
                    {
                        dic.Add(item, step);
                        if (item == to)
                        {
                            addCities.Clear();
                            // Moving i past the end and clearing buffer leaves nothing for the
                            // next round, so the while loop ends with step equal to the target's
                            // distance.
                            i = buffer.Count;
                            buffer.Clear();
                            break;
                        }
                        addCities.Add(item);
                    }
                }
            }
            buffer.Clear();
            buffer = addCities.ToList();
            addCities.Clear();
        }
        if (dic.ContainsKey(to))
        {
            wayFaund = true;
            Debug.Log("Way faund ");
            City wayFindCity = to;
            way.Add(to);
            // Example: open roads A–B–C searched from A to C record A 0, B 1 and C 2. Step is 2,
            // the walk picks B and then A, and the result is A, B, C.
            while (step > 0)
            {
                step--;
                foreach (var item in wayFindCity.neiborCity)
                {
                    if (dic.ContainsKey(item) && dic[item] == step && roadState[item.globalNumber, wayFindCity.globalNumber] == 2)
                    {
                        way.Insert(0, item);
                        wayFindCity = item;
                        break;
                    }
                }
            }
            return way;
        }
        else
        {
            // Without an open path the route is just the two end cities, which is what a plane
            // uses.
            way.Clear();
            way.Add(from);
            way.Add(to);
            Debug.Log(" No Way");
            return way;
        }
    }

    public void ShowBaseShop()
    {
        foreach (var item in textPrice)
        {
            item.text = SaveManager.Instance.costData.drug.ToString();
        }
        if (LANRIDORFlurry.Instance)
        {
            LANRIDORFlurry.Instance.pSetEventStr("Shop");
        }
        popupBase.SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// The base opens the shop, and a healthy ordinary city offers a factory. A factory or an
    /// infected city opens the send popup. Each of these pauses the game.
    /// </summary>
    void ClickedCity(City city)
    {
        switch (city.type)
        {
            case CityTipe.Base:
                ShowBaseShop();
                break;
            case CityTipe.Fabric:
            case CityTipe.City:
                if (city.painRange.Count == 0 && city.type != CityTipe.Fabric)
                {
                    popupBuildFabric.SetActive(true);
                    fabricCost.text = SaveManager.Instance.costData.fabric.ToString();
                    Time.timeScale = 0;

                }
                else
                {
                    popupSendDrug.SetActive(true);
                    Time.timeScale = 0;
                    planeCost.text = SaveManager.Instance.costData.plane.ToString();

                    bool wayFaund = false;
                    way = FindWayCitytoCity(baseCity, city, out wayFaund);
                    // Sending by car is offered only when an open road path exists; otherwise the
                    // build-road message is shown.
                    buttonSendByCar.SetActive(wayFaund);
                    magageBuildCar.SetActive(!wayFaund);
                    for (int i = 0; i < sendDrudCount.Length; i++)
                    {
                        // Each selector gets the stock of drug i as its maximum. It preselects as
                        // many units as the city has infections of type i, capped at the stock;
                        // e.g. infections [1, 1, 3] with 1 unit of drug 1 in stock preselect 1.
                        sendDrudCount[i].SetStartCount(DrugController.Instanse.drugs[i].count,
                         city.painRange.Where(p => p == i).Count());
                        UpdateCountSendDrug();
                    }
                }
                break;
            case CityTipe.Dead:
                Debug.LogError("Каким то образом нажали на мертвый город");
                break;
            default:
                break;
        }
        Save();
    }

    public void btnBuildRoad()
    {
        // clickedElem still holds the road from the click that opened the popup. If Buy fails, the
        // popup stays open and the road is unchanged.
        Road select = (Road)clickedElem;
        if (GM.Buy(SaveManager.Instance.costData.road))
        {
            if (LANRIDORFlurry.Instance)
            {
                LANRIDORFlurry.Instance.pSetEventStr("Buy Item Road");
            }
            select.OpenRoad(true);
            roadState[cities.IndexOf(select.from), cities.IndexOf(select.to)] = 2;
            roadState[cities.IndexOf(select.to), cities.IndexOf(select.from)] = 2;
            popupRoad.SetActive(false);
            btnContinue();
            Save();
        }

    }

    /// <summary>
    /// Sends by plane without charging the plane cost, unlike btnSendDrug.
    /// </summary>
    public void btnSendDrugReward()
    {
        SendDrug(false);
    }

    /// <summary>
    /// Takes the selected amounts out of stock by adding their negatives. A car follows the full
    /// road path, while a plane gets only the first and last city of way. The car is subscribed to
    /// city deaths before it starts.
    /// </summary>
    public void SendDrug(bool isCar)
    {
        audio.clip = drugSend;
        audio.Play();
        btnContinue();
        popupSendDrug.SetActive(false);
        List<int> count = new List<int>();
        for (int i = 0; i < sendDrudCount.Length; i++)
        {
            count.Add(sendDrudCount[i].CountSelect);
            DrugController.instance.AddDrug(i, -sendDrudCount[i].CountSelect);
        }
        Car item = Instantiate(carPrefab, carParent);
        if (isCar)
            item.wayThrowCity = way;
        else
        {
            item.wayThrowCity.Add(way[0]);
            item.wayThrowCity.Add(way[way.Count - 1]);
        }
        item.drugsIn = count;
        cityDieEvent.AddListener(item.CitiIsDie);
        item.Initiated(isCar);
    }

    public void btnSendDrug(bool carSend)
    {
        // Sending by car is free; a plane is sent only when its cost can be paid.
        if (carSend || GM.Buy(SaveManager.Instance.costData.plane))
            SendDrug(carSend);
    }

    public void Stop()
    {
        Time.timeScale = 0;
    }

	/// <summary>
	/// Resumes only if no popup is still shown, so closing this one over another popup keeps the
	/// game paused.
	/// </summary>
	public void CloseNoMoney()
	{
		if (!openAnyWindow())
			btnContinue();
	}

	public void btnContinue()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Turns the clicked city into a factory that makes the drug chosen in windowScriptFabric. The
    /// state is saved even when the purchase fails.
    /// </summary>
    public void btnBuildFabric()
    {
        if (GM.Buy(SaveManager.Instance.costData.fabric))
        {
            if (LANRIDORFlurry.Instance)
            {
                LANRIDORFlurry.Instance.pSetEventStr("Buy Item Fabric");
            }
            City city = (City)clickedElem;
            city.type = CityTipe.Fabric;
            city.makeDrug = windowScriptFabric.FabricSelect;
            popupBuildFabric.SetActive(false);
            city.ShowState();
            btnContinue();
        }
        Save();
    }
    /// <summary>
    /// Found in Start, and cast to GameManager for win and loss.
    /// </summary>
    BaseSceneManager GM;
    #endregion
    /// <summary>
    /// Screen position at the press, compared with the release in MouseUp.
    /// </summary>
    Vector3 clickedPos;
}
