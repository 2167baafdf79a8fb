using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The places of the cities, one transform each, named as in CityCollection.
/// </summary>
public class Map : MonoBehaviour
{
    public List<Transform> citiTransforms;
}
