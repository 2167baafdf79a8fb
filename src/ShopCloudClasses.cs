using UnityEngine;
using UnityEngine.SceneManagement;

//Данные баланса из облачной таблицы
public class ShopCloudClasses : MonoBehaviour
{
    
    public CloudCostData costData;
    public CloudTimeData timeData;
    public CloudPainData[] painData;
    private BaseSceneManager mm;
    public static ShopCloudClasses instance;
    public static ShopCloudClasses Instanse
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<ShopCloudClasses>();

            return instance;
        }
    }
  
    //Загрузка данных из облачной таблицы при старте
   private void Initialize()
    {
       

        // TIME and COST use only their first row. An empty result throws on index 0.
        CloudTimeData[] timeArr = LANRIDORCloud.ReadSheet<CloudTimeData>(BaseSceneManager.balanceSheetId, "TIME");
        timeData = timeArr[0];
        CloudCostData[] costArr = LANRIDORCloud.ReadSheet<CloudCostData>(BaseSceneManager.balanceSheetId, "COST");
        costData = costArr[0];

        // PAIN keeps every row.
        painData = LANRIDORCloud.ReadSheet<CloudPainData>(BaseSceneManager.balanceSheetId, "PAIN");
    }

    public virtual void Awake()
    {
        mm = FindObjectOfType<BaseSceneManager>();
        if (mm == null)
            Debug.Log("что то пошло не так магазин не нашел менеджера на сцене");


        //workaround - загружает книгу из файла, когда игра запущена не из сцены загрузки
        //       т.к. в этом случае окно загрузки не отображается

        if (SceneManager.GetActiveScene().buildIndex != 0 && !LANRIDORCloud.isCurrentFetched)
        {
            // Reached only when started past scene 0 without fetched data. It reads the local copy
            // so the sheet reads below have rows. The callback does nothing.
            Debug.Log("Запуск не с первой сцены. Загружается локальный файл баланса " + BaseSceneManager.balanceSheetId);
            LANRIDORCloudHelper.Instance.ReadBookFromFile(BaseSceneManager.balanceSheetId, (f) => { });
        }

        //Загрузка данных происходит при инициализации HZ
        if (FindObjectOfType<GBNHZinit>() != null)
        {
            // Defers the load until the listener fires. OnDestroy removes the same handler.
            GBNHZinit.AddOnLoadListener(LoadCloudData);
        }
        else //если инит не был добавлен, то загрузка происходит здесь
        {
            // With no init object in the scene, data loads right away in Awake.
            LoadCloudData(true);
        }
    }

    public  void OnDestroy()
    {
        if (FindObjectOfType<GBNHZinit>() != null) GBNHZinit.RemoveOnLoadListener(LoadCloudData);
    }


    private void LoadCloudData(bool df)
    {

        Initialize();

        // Set only after Initialize returns, so an exception while reading leaves the flag unset.
        mm.needtostart = true;
    }
}
