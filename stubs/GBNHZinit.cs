// Stand-in for the ad/SDK start-up: nothing to start here, so on Start it tells its listeners
// that loading is done.
using System;
using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
    static event Action<bool> onLoad;

    public static void AddOnLoadListener(Action<bool> listener) => onLoad += listener;
    public static void RemoveOnLoadListener(Action<bool> listener) => onLoad -= listener;

    void Start() => onLoad?.Invoke(true);
}
