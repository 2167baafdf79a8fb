// Stand-in for the ad service: Show logs the ad place and shows no ad.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    static GBNHZshow instance;

    /// <summary>Never null: made on first use.</summary>
    public static GBNHZshow Instance => instance ? instance : instance = new GameObject("GBNHZshow", typeof(GBNHZshow)).GetComponent<GBNHZshow>();

    public void Show(string place) => Debug.Log("Ad place " + place + ": no ad shown");
}
