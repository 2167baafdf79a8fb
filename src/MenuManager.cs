/*
 * Handles the main menu buttons: showing and hiding its popups, choosing a difficulty, and loading
 * the Game scene. PlayerPrefs links the scenes. "ContinueGame" decides whether Play shows the
 * level list or the continue popup, "DiffSelect" remembers the last difficulty, and "ModeType"
 * marks a map launch. gameDiff and popupLoading are members of the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class MenuManager : BaseSceneManager
{
    [Header("GUI")]
    public GameObject popupMainMenu;
    public GameObject popupLevels;
    public GameObject popupContinue;
    public GameObject popupAddShop;
    public GameObject textLoading;
    public GameObject textLoadingLevel;

    [Header("sounds")]
    public AudioClip menuMusic;

    [Header("Кнопки выбора уровня")]
    public GameObject PanelLevels;
    public GameObject LevelButton;

    [Header("Главная камера")]
    private Camera          CameraMain;

    public GameObject[] cameraPos;
    public InputField   inputField;
    [Header("Игровые параметры")]
    public int LevelMax = 6;

    
    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName, LoadSceneMode.Single);
    }

    public void btnQuit()
    {
        Application.Quit();
    }

    public void Continue()
    {
        // Uses the stored difficulty index, or 0 if none has been saved.
        var select = PlayerPrefs.GetInt("DiffSelect", 0);
        gameDiff = (GameDifficultly)(select);
        popupLoading.SetActive(true);
        SceneManager.LoadScene("Game");  //Game
        // LoadScene finishes on the next frame, so this analytics call still runs.
        LANRIDORFlurry.Instance.pSetEventStr("Continue level " + gameDiff.ToString());
    }

    public void btnLevel(int n)
    {
        gameDiff = (GameDifficultly)(n);
        // Starting a level clears the continue flag and stores n, so a later Continue loads this
        // difficulty.
        PlayerPrefs.SetInt("ContinueGame", 0);
        PlayerPrefs.SetInt("DiffSelect", n);
        LANRIDORFlurry.Instance.pSetEventStr("Start level " +gameDiff.ToString());
        popupLoading.SetActive(true);
        SceneManager.LoadScene("Game");//Game
    }


    public void OpenMap()
    {
        textLoadingLevel.SetActive(true);
        PlayerPrefs.SetInt("ModeType", 1);
        SceneManager.LoadScene("Game");
    }

    public void PlayerPrefsLoad() //отладка
    {
    }
   
    public override void Start()
    {
        base.Start();
        SoundManager.PlayMusic(menuMusic);
    }

    public override void Awake()
    {        
        base.Awake();
        CameraMain = Camera.main;
    }
    //Возможность играть-продолжить игру
    public void btnPlay()
    {
        // A value of 0 or a missing key shows the level list; any other value shows the continue
        // popup.
        if (PlayerPrefs.GetInt("ContinueGame", 0) ==0)
        {
            popupLevels.SetActive(true);
            popupMainMenu.SetActive(false);        
        }else
        {
            popupContinue.SetActive(true);
            popupMainMenu.SetActive(false);     
        }
    }
    //Главное меню - кнопка
    public void btnMenu()
    {
        popupLevels.SetActive(false);
        popupAddShop.SetActive(false);
        popupMainMenu.SetActive(true);
    }

    // Update is called once per frame
    void Update () { }
}
