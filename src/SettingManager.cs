/*
 * Binds the sound and music sliders to SoundManager's global volumes and stores both values in
 * PlayerPrefs. The saved values are loaded into the sliders first, and the change listeners are
 * attached after that.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SettingManager : MonoBehaviour
{
    private static SettingManager instance;
    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;
    public Text kicensesText;

    public static SettingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingManager>();
                if (instance == null)
                {
                    // When no instance exists in the scene, a new GameObject carrying this
                    // component is created.
                    instance = new GameObject("SettingManager", typeof(SettingManager)).GetComponent<SettingManager>();
                }
            }

            return instance;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        // Runs before the listeners are added, so setting the slider values here does not trigger
        // the save handler.
        LoadPlyerPrefs();

        soundSlider.onValueChanged.AddListener((a) =>
        {
            // Both listeners ignore the value passed in and read both sliders again, so a change
            // to either one writes both volumes.
            OnSoundValueChanhed();
        });

        musicSlider.onValueChanged.AddListener((a) =>		
        {			
        	OnSoundValueChanhed();	        	
        });
    }

    private void OnSoundValueChanhed()
    {
        SoundManager.globalSoundsVolume = soundSlider.value;
        SoundManager.globalMusicVolume = musicSlider.value;
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
    }

    private void LoadPlyerPrefs()
    {
        // A missing key gives 1, full volume.
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1);
    }
}
