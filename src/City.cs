using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One city of the map: its type, its infection and its links. Each entry of painRange is one
/// infection, given by the drug type that cures it.
/// </summary>
public class City : ActiveMapElement
{
    public List<int> painRange;
    public CityTipe type;
    /// <summary>The drug type a factory makes.</summary>
    public int makeDrug;
    /// <summary>A city holding this many infections dies.</summary>
    public int painToDie = 5;
    /// <summary>One sprite for each CityTipe.</summary>
    public Sprite[] typeSprites;
    [HideInInspector]
    public List<City> neiborCity;
    [HideInInspector]
    public List<Road> roadsOut;
    [HideInInspector]
    public int globalNumber;
    [HideInInspector]
    public MapController controller;
    Action<City> dieListener;

    public void SetDieLisener(Action<City> listener)
    {
        dieListener = listener;
    }

    public void Initialization(CityParam cityParam)
    {
        type = cityParam.type;
        painRange = new List<int>(cityParam.painRange);
        makeDrug = cityParam.makeDrug;
        disable = type == CityTipe.Dead;
        ShowState();
    }

    public CityParam SaveBySell()
    {
        return new CityParam { type = type, painRange = new List<int>(painRange), makeDrug = makeDrug };
    }

    /// <summary>
    /// Shows the type's sprite and the number of infections.
    /// </summary>
    public void ShowState()
    {
        GetComponent<SpriteRenderer>().sprite = typeSprites[(int)type];
        GetComponentInChildren<Text>().text = painRange.Count.ToString();
    }

    /// <summary>
    /// A dead city ignores new infection. Reaching painToDie kills the city and tells the die
    /// listener.
    /// </summary>
    public void AddVirus(int drug)
    {
        if (type == CityTipe.Dead)
            return;
        painRange.Add(drug);
        if (painRange.Count >= painToDie)
        {
            type = CityTipe.Dead;
            disable = true;
            ShowState();
            dieListener(this);
            return;
        }
        ShowState();
    }
}
