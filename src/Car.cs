using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A delivery by car or plane. It travels from city to city along wayThrowCity, in scaled time,
/// and at the last city cures what its drugs can.
/// </summary>
public class Car : MonoBehaviour
{
    public List<City> wayThrowCity;
    /// <summary>How many of each drug type it carries.</summary>
    public List<int> drugsIn;
    /// <summary>Units per second.</summary>
    public float speed = 2;
    public Sprite spriteCar;
    public Sprite spritePlane;
    int nextCity;

    public void Initiated(bool isCar)
    {
        GetComponent<SpriteRenderer>().sprite = isCar ? spriteCar : spritePlane;
        transform.position = wayThrowCity[0].transform.position;
        nextCity = 1;
    }

    void Update()
    {
        Vector3 toNext = wayThrowCity[nextCity].transform.position - transform.position;
        float step = speed * Time.deltaTime;
        if (toNext.magnitude > step)
        {
            transform.position += toNext * (step / toNext.magnitude);
            return;
        }
        transform.position = wayThrowCity[nextCity].transform.position;
        nextCity++;
        if (nextCity == wayThrowCity.Count)
            Arrive(wayThrowCity[nextCity - 1]);
    }

    /// <summary>
    /// Cures up to drugsIn[i] infections of type i, pays for them and removes the car.
    /// </summary>
    void Arrive(City city)
    {
        int cured = 0;
        for (int i = 0; i < drugsIn.Count; i++)
        {
            for (int n = 0; n < drugsIn[i] && city.painRange.Remove(i); n++)
                cured++;
        }
        if (cured > 0)
            city.controller.AddRewardForDrug(city, cured);
        city.ShowState();
        city.controller.Save();
        Remove(city);
    }

    /// <summary>
    /// Listens to MapController.cityDieEvent: a car going to a city that died is removed.
    /// </summary>
    public void CitiIsDie(City city)
    {
        if (city == wayThrowCity[wayThrowCity.Count - 1])
            Remove(city);
    }

    void Remove(City city)
    {
        city.controller.cityDieEvent.RemoveListener(CitiIsDie);
        Destroy(gameObject);
    }
}
