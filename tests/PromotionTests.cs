/*
 * Checks how promotion modifiers are built from config dictionaries and how a promotion event
 * moves through scheduling, activation and expiry on the current user. The event test replaces the
 * user first, because the event lists live on the user held by the UserManager singleton.
 */
using System;
using System.Collections.Generic;
using Engine;
using UnityEngine;
using Xunit;

public class PromotionTests
{
    [Fact]
    public void ParseTakesWhatAConfigLacksFromItsParentAndSkipsUnknownTypes()
    {
        List<object> configs = new List<object>
        {
            new Dictionary<string, object> { { "Type", "HourlyBonus" }, { "CooldownMultiplier", 0.5 } },
            new Dictionary<string, object> { { "Type", "Jackpot" } },
            new Dictionary<string, object> { { "Type", "PurchaseDialog" }, { "Action", "Sale" } }
        };
        List<Modifier> modifiers = null;
        // The parent config gives CreditsMultiplier 2 to each child that lacks it. The Jackpot
        // type is unknown, so it is reported and left out, which leaves two modifiers in config
        // order.
        string output = Scene.Output(() => modifiers = Modifier.ParseModifiers(configs, new Dictionary<string, object> { { "CreditsMultiplier", 2 } }));

        Assert.Contains("Unknown modifier type: Jackpot", output);
        Assert.Equal(2, modifiers.Count);
        HourlyBonusModifier hourlyBonus = (HourlyBonusModifier)modifiers[0];
        Assert.Equal(0.5, hourlyBonus.CooldownMultiplier);
        Assert.Equal(2, hourlyBonus.CreditsMultiplier);
        Assert.Equal("Sale", ((PurchaseDialogModifier)modifiers[1]).Action);

        // The example's watermark takes its machines from the parent config.
        MachineScreen screen = Scene.Fresh();
        Assert.Equal(new List<object> { MachineScreen.MachineName }, screen.Feature.Machines);
        Assert.Equal(0.3, screen.Feature.HitRate);
    }

    [Fact]
    public void EventIsScheduledActivatedAndExpired()
    {
        UserManager.Instance.User = new User();
        User user = UserManager.Instance.User;
        PromotionEvent promotion = new PromotionEvent("Spring", "", new Color(), "", "", "", new List<Condition>(),
            new List<Modifier> { new PurchaseDialogModifier("Sale") }, "Example", "Pack1");
        // An event that was never scheduled gives DateTime.MinValue as its next start date.
        Assert.Equal(DateTime.MinValue, promotion.GetNextStartDate());

        // Scheduling twice and then activating leaves the key once in the active list and not at
        // all in the scheduled list. With only a scheduled start set, activation leaves StartDate
        // null, and it logs each modifier by index together with the package and the targeted
        // machine.
        promotion.Schedule();
        promotion.Schedule();
        promotion.ScheduledStartDate = new DateTime(2026, 12, 1);
        string output = Scene.Output(promotion.Activate);
        Assert.True(promotion.IsActive() && promotion.HasBeenScheduled());
        Assert.Equal(new List<string> { "Spring" }, user.ActivePromotionalEvents);
        Assert.Empty(user.ScheduledPromotionalEvents);
        Assert.Null(promotion.StartDate);
        Assert.Contains("analytics: activatePromotionEvent Key=Spring", output);
        Assert.Contains("EventModifier0=PurchaseDialogModifier, BuyActionPackage=Pack1, TargetedMachine=Example", output);

        // Once a scheduled end date is set, activating again takes EndDate from it, and the next
        // start date becomes the scheduled start.
        promotion.ScheduledEndDate = new DateTime(2026, 12, 8);
        promotion.Activate();
        Assert.Equal(new DateTime(2026, 12, 1), promotion.GetNextStartDate());
        Assert.Equal(new DateTime(2026, 12, 8), promotion.EndDate);

        // Expiring by key alone clears both the active and the scheduled state of this event.
        PromotionEvent.Expire("Spring");
        Assert.False(promotion.IsActive() || promotion.HasBeenScheduled());
    }
}
