// Stand-in for the maker's analytics service: each event goes to Debug.Log; nothing is sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    static LANRIDORFlurry instance;

    /// <summary>Never null: made on first use.</summary>
    public static LANRIDORFlurry Instance => instance ? instance : instance = new GameObject("LANRIDORFlurry", typeof(LANRIDORFlurry)).GetComponent<LANRIDORFlurry>();

    public void pSetEventStr(string eventName) => Debug.Log("Analytics: " + eventName);
    public void pSetEventKeyVal(string key, string value) => Debug.Log("Analytics: " + key + " = " + value);
}
