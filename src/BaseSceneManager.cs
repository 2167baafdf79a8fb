using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common part of the menu and game scene managers: the mode, the difficulty and the money, which
/// is kept in PlayerPrefs so a continued game has it.
/// </summary>
public class BaseSceneManager : MonoBehaviour
{
    public GameObject popupLoading;
    public GameType gameType;
    public static GameDifficultly gameDiff;
    /// <summary>Name of the balance book, read by ShopCloudClasses.</summary>
    public static string balanceSheetId = "Balance";
    public int scores;
    public int xp;
    public bool needtostart;

    [Header("GUI")]
    public Text textMoney;
    /// <summary>One text for each drug, in the order of DrugController.drugs.</summary>
    public Text[] textDrugs;

    public virtual void Awake()
    {
        // MenuManager.OpenMap writes 1 for the next scene only, so it is set back once read.
        gameType = (GameType)PlayerPrefs.GetInt("ModeType", 0);
        PlayerPrefs.SetInt("ModeType", 0);
        scores = PlayerPrefs.GetInt("Scores", 0);
        if (DrugController.Instanse)
            DrugController.Instanse.Initialize();
    }

    public virtual void Start()
    {
        ChangeParam();
    }

    public void AddMoney(int money)
    {
        scores += money;
        PlayerPrefs.SetInt("Scores", scores);
        ChangeParam();
    }

    public void ClearMoney()
    {
        AddMoney(-scores);
    }

    /// <summary>
    /// Takes the cost and returns true, or, with too little money, opens the no-money popup and
    /// returns false.
    /// </summary>
    public bool Buy(int cost)
    {
        if (scores < cost)
        {
            FindObjectOfType<MapController>().popupNoMoney.SetActive(true);
            return false;
        }
        AddMoney(-cost);
        return true;
    }

    /// <summary>
    /// Shows the money and each drug's count.
    /// </summary>
    public void ChangeParam()
    {
        textMoney.text = scores.ToString();
        for (int i = 0; i < textDrugs.Length; i++)
        {
            textDrugs[i].text = DrugController.Instanse.drugs[i].count.ToString();
        }
    }
}
