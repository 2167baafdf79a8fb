using System;
using UnityEngine;

/// <summary>
/// A map element that can be clicked (City, Road). Passes the mouse down and up to the
/// callbacks set by MapController, unless disabled.
/// </summary>
public class ActiveMapElement : MonoBehaviour
{
    public bool disable;
    Action<ActiveMapElement> mouseDown;
    Action<ActiveMapElement> mouseUp;

    public void SetCallbacks(Action<ActiveMapElement> down, Action<ActiveMapElement> up)
    {
        mouseDown = down;
        mouseUp = up;
    }

    void OnMouseDown()
    {
        if (!disable)
            mouseDown(this);
    }

    void OnMouseUp()
    {
        if (!disable)
            mouseUp(this);
    }
}
