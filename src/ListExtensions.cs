/*
 * Returns a random list element; Unity's integer Random.Range excludes Count.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    public static T RandomItem<T>(this List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }
}
