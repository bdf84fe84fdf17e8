/*
 * Turns Unity's mouse messages into the OnDown, OnUp and OnClick events, raising each only when it
 * has subscribers. MachineScreen.Send delivers all three messages in click order.
 */
using System;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;

    private void OnMouseDown()
    {
        if (OnDown != null)
        {
            OnDown();
        }
    }

    private void OnMouseUp()
    {
        if (OnUp != null)
        {
            OnUp();
        }
    }

    private void OnMouseUpAsButton()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
