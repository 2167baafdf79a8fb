/*
 * Controls the game scene's flow: pause, win and lose popups, restarts and level advancement.
 * Pausing and every end popup freeze play through Time.timeScale = 0, so each button that leaves
 * the scene first sets it back to 1. Button handlers send analytics events tagged by which popup
 * is open, and read and write level progress and game mode in PlayerPrefs to carry them between
 * scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameManager : BaseSceneManager
{
    #region Variables
    [Header("Игровые параметры")]
    public int scoresOnStart; //количество очков на старте
    public int xpOnStart;
    public int killsOnStart;

    [Header("GUI")]
    public GameObject PopupPause;
    public GameObject PopupWin;
    public GameObject PopupLose;
    public GameObject PopupShop;
    public GameObject GameUI;
    public GameObject RespButton;
    public GameObject PopupTutuorBooster;
    public Text[] RespTextScores;
    public Camera CameraMain;

    public List<string> hintLose;
    public Text losetext;
    public Tutor tutor;

    [Header("Звуки")]
    public AudioClip gameMusic;
    public AudioClip rightTurnSound;
    public AudioClip winSound;
    public AudioClip loseSound;
    public AudioClip timerSound;
    public AudioSource timeraudioSourse;

    private  int difLevel;
    #endregion

    #region Start/update and restart

    public override void Start()
    {     
        base.Start();
        SoundManager.PlayMusic(gameMusic);
        // Adds the tutor texts to the lose hints, then shows one entry chosen by RandomItem.
        hintLose.AddRange(tutor.tutorText);   
        losetext.text = "HINT: " + hintLose.RandomItem();
    }

    public void OpenMap()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Open Map");
        GameUI.SetActive(false);
    }
    public void TutorBoosterStart(bool start)
    {
        PopupTutuorBooster.SetActive(start);
        // Time stops while the booster tutorial popup is shown and resumes when it closes.
        Time.timeScale = start ? 0 : 1;
    }

    public void LoadNeedLevel()
    {
        // Sets the current xp and score as the baseline, so that Win reports only what was earned
        // since this point.
        xpOnStart     = xp;
        scoresOnStart = scores;
        Time.timeScale      = 1; //Разморозка времени
        GameUI.SetActive(true);
    }

    public void ButtonRestart()
    {
        GBNHZshow.Instance.Show("win");
        string ws = string.Empty;
        // The checks run in order, so a later open popup overrides the tag. If both the pause and
        // lose popups are open, the tag is "LW".
        if (PopupPause.activeInHierarchy)
            ws = "PW";
        if (PopupWin.activeInHierarchy)
            ws = "WW";
        if (PopupLose.activeInHierarchy)
            ws = "LW";
        if (LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventStr("Tap Restart " + ws);
        PlayerPrefs.SetInt("ContinueGame", 0);
        // Time.timeScale is global and carries over into the next scene, so it is reset before
        // reloading.
        Time.timeScale = 1;
        Application.LoadLevel("Game");  //Game        
    }

    public void ButtonNextLevel()
    {
        Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1) + " загружен</b></color>");
        Time.timeScale = 1;
        // Advances only while below levelMax. With current 5 and max 5 the same level reloads.
        if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
            PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1); //Уровень повышается
        Application.LoadLevel("Game");
    }

    //Проигрывание звука
    public void SoundPlay(string s)
    {
        // Needs an active scene object with exactly this name that has an AudioSource, or the call
        // throws.
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }
    public void ButtonMainMenu()
    {
        string ws = string.Empty;
        if (PopupPause.activeInHierarchy)
            ws = "PW";
        if (PopupWin.activeInHierarchy)
            ws = "WW";
        if (PopupLose.activeInHierarchy)
            ws = "LW";
        if (LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu " + ws);
        Time.timeScale = 1;
        // Writes 1 for Education games so the menu scene can tell how it was reached.
        PlayerPrefs.SetInt("LoadByShop", gameType == GameType.Education ? 1 : 0);
        Application.LoadLevel("Menu");
    }

    public void TutorEnd()
    {
        
    }

    /// <summary>
    /// Only the pause and win popups are checked here, so the tag is empty from the lose popup.
    /// </summary>
    public void TapMoreGames()
    {
        string ws = string.Empty;
        if (PopupPause.activeInHierarchy)
            ws = "PW";
        if (PopupWin.activeInHierarchy)
            ws = "WW";
        if (LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventStr("Tap More Games " + ws);
    }

    public void TapRateGame()
    {
        string ws = string.Empty;
        if (PopupPause.activeInHierarchy)
            ws = "PW";
        if (PopupWin.activeInHierarchy)
            ws = "WW";
        if (LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventStr("Tap Rate Game " + ws);
    }
    #endregion

    #region Events
    public void ButtonPause(bool pauseOn)
    {
        if (pauseOn)
        {
            Time.timeScale = 0; //Заморозка времени
            // Time freezes in every game type, but the pause popup appears only in SinglePlay.
            PopupPause.SetActive(gameType == GameType.SinglePlay);
            SoundManager.StopAllMusic();
            GBNHZshow.Instance.Show("pause");
        }
        else
        {
            Time.timeScale = 1; //Разморозка времени
            PopupPause.SetActive(false);
            SoundManager.PlayMusic(gameMusic);
        }
    }

    public void Win()
    {   
        LANRIDORFlurry.Instance.pSetEventStr("Win Level " + gameDiff);
        // Example: 340 scores with a baseline of 300 shows 40 in every score text.
        int endScores = scores - scoresOnStart;
        foreach (var t in RespTextScores)
        {
            t.text = endScores.ToString();
        }
        GBNHZshow.Instance.Show("win");
        GetComponent<AudioSource>().clip = winSound;
        GetComponent<AudioSource>().Play();
        PopupWin.SetActive(true);
        Time.timeScale     = 0;
    }

    public void Lose(bool loseByTime)
    {
        Time.timeScale = 0;
        GetComponent<AudioSource>().clip = loseSound;
        GetComponent<AudioSource>().Play();
        // The lose popup appears only in SinglePlay, while time still stops in every mode.
        PopupLose.SetActive(gameType == GameType.SinglePlay);
        LANRIDORFlurry.Instance.pSetEventStr("Lose Level " + gameDiff);
        GBNHZshow.Instance.Show("lose");
    }
    #endregion

    #region Initialization

    public override void Awake()
    {     
        base.Awake();
    }

    // Update is called once per frame
    void Update() { }

    #endregion
}
