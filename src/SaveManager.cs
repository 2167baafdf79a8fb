using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Adds the round's save to the balance data. The save is kept as JSON in PlayerPrefs, because
/// Unity's own serializer cannot write int[,].
/// </summary>
public class SaveManager : ShopCloudClasses
{
    public static SaveManager Instance
    {
        get
        {
            return (SaveManager)Instanse;
        }
    }

    public SaveContainer saveData;
    /// <summary>One entry for each GameDifficultly.</summary>
    public DiffData[] diffData;

    public void SaveData()
    {
        PlayerPrefs.SetString("SaveData", JsonConvert.SerializeObject(saveData));
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        saveData = JsonConvert.DeserializeObject<SaveContainer>(PlayerPrefs.GetString("SaveData"));
    }
}
