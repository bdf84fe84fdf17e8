/*
 * Abstract event base that keeps only Key and Modifiers from its constructor; the image, colour,
 * texts and conditions are taken but not stored. Subclasses supply the next start date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameEvent
{
    public GameEvent(string key, string imageURL, Color fontColor, string comingSoon, string notifTitle, string notifSubtitle,
                     List<Condition> conditions, List<Modifier> modifiers)
    {
        Key = key;
        Modifiers = modifiers;
    }

    public string Key { get; set; }
    public List<Modifier> Modifiers { get; set; }

    public abstract DateTime GetNextStartDate();
}
