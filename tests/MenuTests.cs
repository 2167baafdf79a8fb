/*
 * Drives the main menu, the settings sliders and the loading of the game scene through the start's
 * text commands. It then checks the active scene, the game's static state and PlayerPrefs. Each
 * test begins from the fresh run that the GameTest constructor sets up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Menu_OpensLevelsOrContinue_StartsContinuesOpensMap_BackAndQuit()
    {
        Run("press Play");
        Assert.True(Shown("Levels") && !Shown("MainMenu"));
        // Back returns to the main menu, so Play opens the level list again. Medium loads the game
        // scene, build index 1, and stores the difficulty as 1 under DiffSelect.
        Run("press Back", "press Play", "press Medium");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameDifficultly.Medium, BaseSceneManager.gameDiff);
        Assert.Equal(1, PlayerPrefs.GetInt("DiffSelect"));
        Run("click Avon", "press Pause", "press MainMenu", "press Play");
        Assert.True(Shown("ContinuePopup"));
        Run("press Continue");
        Assert.Equal(CityTipe.Base, City("Avon").type);
        Assert.Equal(GameType.SinglePlay, Manager.gameType);
        Run("press Pause", "press MainMenu", "press Quit");
        Assert.True(Application.isQuitting);
        Run("press Map");
        Assert.Equal(GameType.Education, Manager.gameType);
        Assert.Equal(0, PlayerPrefs.GetInt("ModeType"));
    }

    [Fact]
    public void Settings_SlidersRestoreSavedVolumesAndSaveChanges()
    {
        PlayerPrefs.SetFloat("soundVolume", 0.25f);
        // Starts the program again so that the sliders read the volume stored just above, not the
        // one the constructor cleared.
        Host.Start();
        Assert.Equal(0.25f, Host.Find<Slider>("SoundSlider").value);
        Run("slide MusicSlider 0.5");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume"));
        Assert.Equal(0.5f, SoundManager.globalMusicVolume);
        Assert.Equal(0.25f, SoundManager.globalSoundsVolume);
    }

    [Fact]
    public void Balance_GameSceneReadsTheLocalBook()
    {
        Run("press Play", "press Easy");
        Assert.Equal(60, Map.dayLenght);
        Assert.Equal(30, SaveManager.Instance.costData.road);
        Assert.Equal(31, SaveManager.Instance.painData.Length);
        Assert.Equal(2, SaveManager.Instance.painData[30].painEachDay);
    }
}
