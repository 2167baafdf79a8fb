using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a gain where it was made, then removes itself.
/// </summary>
public class InfoText : MonoBehaviour
{
    /// <summary>Seconds it stays.</summary>
    public float lifeTime = 1;

    public void SetDrugToShow(int drug, int count)
    {
        GetComponent<Text>().text = "+" + count + " " + (DrugType)drug;
    }

    public void SetMoney(int money)
    {
        GetComponent<Text>().text = "+" + money + "$";
    }

    void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
            Destroy(gameObject);
    }
}
