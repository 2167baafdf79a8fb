using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cities of a map in their fixed order, with the indices of their neighbours.
/// </summary>
public class CityCollection : ScriptableObject
{
    [Serializable]
    public class CityRef
    {
        public string name;
        public List<int> neighbor;
    }

    public List<CityRef> city;

    public int cityCount
    {
        get
        {
            return city.Count;
        }
    }
}
