/*
 * Calls DrugController, Road and FillBar directly, outside the command flow, once an Easy game is
 * loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void DrugController_SpendsFindsAddsWithTheCapAndClears()
    {
        Run("press Play", "press Easy");
        DrugController drugs = DrugController.Instanse;
        Assert.True(drugs.CheckDrug(DrugType.Blue));
        // A new Easy game holds one of each drug, so the first Blue check spends it and the second
        // finds none left.
        Assert.False(drugs.CheckDrug(DrugType.Blue));
        Assert.Equal("0", Manager.textDrugs[(int)DrugType.Blue].text);
        Assert.Same(drugs.drugs[1], drugs.FindDrugBuName("Green"));
        drugs.AddDrug(0, 20);
        Assert.Equal(SaveManager.Instance.costData.maxDrug, Stock(0));
        drugs.AddDrug(DrugType.Red, 5);
        drugs.AddDrug(3);
        // Traced: index 0 is at the cap of 15 after +20, so the Red +5 changes nothing. Index 2,
        // Blue, was spent to 0 above. AddDrug(3) with no count adds one, taking 1 to 2.
        Assert.Equal(new[] { 15, 1, 0, 2 }, Enumerable.Range(0, 4).Select(Stock));
        drugs.ClearDrug();
        Assert.All(Enumerable.Range(0, 4), drug => Assert.Equal(0, Stock(drug)));
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterTypeRed"));
    }

    [Fact]
    public void Road_ShowsItsStateAndSpansItsCities_FillBarMovesTheBar()
    {
        Run("press Play", "press Easy");
        Road road = Object.Instantiate(Map.roadPrefab, Map.roadParent);
        road.SetRotateAndScale(new Vector3(0, 0), new Vector3(0, 5));
        // From (0, 0) to (0, 5): the road stands at the midpoint (0, 2.5), with the length 5 as
        // the sprite's height, a width of 0.2 and a z angle of 180.
        Assert.Equal(new Vector3(0, 2.5f), road.transform.position);
        Assert.Equal(180, road.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(new Vector2(0.2f, 5), road.GetComponent<SpriteRenderer>().size);
        road.State(2);
        Assert.Equal("road open", road.GetComponent<SpriteRenderer>().sprite.name);
        road.DeadRaod(true);
        Assert.Equal("road dead", road.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(road.disable);

        var bar = new GameObject("Bar", typeof(RectTransform));
        bar.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 10);
        FillBar fill = bar.AddComponent<FillBar>();
        fill.FillAmount = 0.25f;
        // With a width of 200 and a fill of 0.25, the bar moves left by 200 × 0.75 = 150. A fill
        // of 2 acts as 1, so the bar sits at 0.
        Assert.Equal(-150, bar.GetComponent<RectTransform>().anchoredPosition.x);
        fill.FillAmount = 2;
        Assert.Equal(0, bar.GetComponent<RectTransform>().anchoredPosition.x);
    }
}
