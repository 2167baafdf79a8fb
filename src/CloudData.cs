using System;

// Rows of the balance book's sheets (see ShopCloudClasses), and the difficulty settings.

[Serializable]
public class CloudCostData
{
    /// <summary>Paid for a drug sold at the base.</summary>
    public int drug;
    public int maxDrug;
    /// <summary>Paid for each infection a delivery cures.</summary>
    public int reward;
    public int road;
    public int fabric;
    public int plane;
}

[Serializable]
public class CloudTimeData
{
    /// <summary>Seconds.</summary>
    public int longDay;
    /// <summary>Drugs a factory makes each day.</summary>
    public int drugForDay;
}

[Serializable]
public class CloudPainData
{
    /// <summary>Infections landing on the day of this row's index.</summary>
    public int painEachDay;
}

[Serializable]
public class DiffData
{
    public int countCityDieToLose;
}
