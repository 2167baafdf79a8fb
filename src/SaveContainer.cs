using System;
using System.Collections.Generic;

[Serializable]
public class SaveContainer
{
    /// <summary>In the order of citiesRef.</summary>
    public List<CityParam> cities = new List<CityParam>();
    /// <summary>MapController.roadState.</summary>
    public int[,] roads;
    /// <summary>The day reached.</summary>
    public int raund;
}

[Serializable]
public class CityParam
{
    public CityTipe type;
    public List<int> painRange = new List<int>();
    public int makeDrug;
}
