/*
 * A serializable UnityEvent whose listeners receive a City, like Car.CitiIsDie.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class MyCityEvent : UnityEvent<City>
{
}
