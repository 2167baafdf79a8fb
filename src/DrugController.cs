/*
 * Keeps a per-type count of consumable drugs, loads it from and writes it to PlayerPrefs, and
 * tells the scene manager to refresh through ChangeParam after each change. Initialize must run
 * first, since it finds the BaseSceneManager that every later refresh calls. Counts change through
 * CheckDrug (spend one), SellBooster (exchange one for money), the AddDrug overloads and
 * ClearDrug. Each drug is looked up either by its DrugType or by its index in the drugs array.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class DrugController : MonoBehaviour
{
	private BaseSceneManager  mm;
	public AudioClip soundBuy;
    [System.Serializable]
    public class Drug
    {
        public int     count;
        public DrugType type;
        public int     cost;
        public float   persentShow;
        public Sprite  sprite;
    }
    
    public static DrugController instance;

    /// <summary>
    /// Finds the first DrugController in the scene on first access and caches it in the public
    /// static field.
    /// </summary>
    public static DrugController Instanse
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<DrugController>();

            return instance;
        }
    }

    /// <summary>
    /// Counts are read from PlayerPrefs under the key "BoosterType" followed by the enum member's
    /// name.
    /// </summary>
    public Drug[] drugs;

    private void ClearBoosterAddText()
    {
        foreach (var drug in drugs)
        {
        }
    }

    public void AddDrugAfterWDay()
    {
        ClearBoosterAddText();
        SaveDrugCount();
        mm.ChangeParam();
        
    }

    /// <summary>
    /// Must be called before any other method here, because mm stays unset until this runs.
    /// </summary>
    public void Initialize()
    {
        mm = FindObjectOfType<BaseSceneManager>();
        LoadDrugCount();
        UpdateDrugCoust();
        
    }
    /// <summary>
    /// Обновления количество бустеров
    /// </summary>

    public bool CheckDrug(DrugType type)
    {
        var drug = FindDrugBuType(type);
        if (drug.count > 0)
        {
            drug.count -= 1;
            mm.ChangeParam();
            
            SaveDrugCount();
            
            return true;
        }

        return false;
    }

    public void ClearDrug()
    {
        // Zeroes both the stored values and the in-memory counts, then calls PlayerPrefs.Save so
        // the reset is written to disk at once.
        foreach (var drug in drugs)
        {
            PlayerPrefs.SetInt("BoosterType" + drug.type, 0);
            drug.count = 0;
        }

        PlayerPrefs.Save();
        mm.ChangeParam();
    }

    private void LoadDrugCount()
    {
        foreach (var drug in drugs)
        {
            // GetInt returns 0 when the key is missing, so a first run starts every drug at zero.
            drug.count = PlayerPrefs.GetInt("BoosterType" + drug.type);
        }
    }

    private void SaveDrugCount()
    {
        foreach (var drug in drugs)
        {
            PlayerPrefs.SetInt("BoosterType" + drug.type, drug.count);
        }
        mm.ChangeParam();
    }

    private void UpdateDrugCoust()
    {
        mm.ChangeParam();
    }
    /// <summary>
    /// НАйти тип бустера по имени
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
	public Drug FindDrugBuName(string name)
	{
        return FindDrugBuType((DrugType)System.Enum.Parse(typeof(DrugType), name));
	}
    /// <summary>
    /// Продажа бустера
    /// </summary>
    /// <param name="num"></param>
	public void SellBooster(int num)
	{
        Drug drug = drugs[num];
        if (drug.count == 0)
            return;
        mm.AddMoney(SaveManager.Instance.costData.drug);
        AddDrug(drug.type, -1);
        if(LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Booster", drug.type.ToString());
        if (soundBuy != null) SoundManager.PlaySound(soundBuy);
        SaveDrugCount();
    }
    ///<summary>
    ///Добавление определенного бустеры
    ///</summary>
    ///<param name="DrugType type"> Тип бустера </param> 
    ///<param name="int _count"> Количество бустера </param>
    public void AddDrug(DrugType type, int _count)
    {
        // This overload applies no upper cap, and a negative _count lowers the count.
        FindDrugBuType(type).count += _count;
        SaveDrugCount();
    }
    ///<summary>
    /// Добавления бустеров без учета типа
    ///</summary>
    ///<param name="int type"> Индекс бустера </param>
    ///<param name="int count"> Количество бустера </param>
    public void AddDrug(int type, int count)
    {
        drugs[type].count += count;
        // Caps the result at costData.maxDrug. For example, 4 held plus 3 with a cap of 5 stores
        // 5.
        drugs[type].count =Mathf.Min(drugs[type].count, SaveManager.Instance.costData.maxDrug);
        SaveDrugCount();
    }
    /// <summary>
    /// Добавление бустеров без значения
    /// </summary>
    /// <param name="type"></param>
    public void AddDrug(int type)
    {
        AddDrug(type, 1);
    }
    /// <summary>
    /// Поиск по типу
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Drug FindDrugBuType(DrugType type)
    {
        // Returns the first entry whose type matches, or null when none does.
        return drugs.FirstOrDefault(p => p.type == type);
    }

}
