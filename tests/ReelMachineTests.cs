/*
 * Spins the example reel machine with every reel strip set to one symbol and the feature's rates
 * forced to 0 or 1. It then checks which symbol views carry a watermark, what is paid and what the
 * feature drop shows. Marked collects the watermarked symbol views across all reels, and Strips
 * renames every weighted symbol so that any stop lands on the same symbol. Each spin costs 100
 * here, as the credit checks show.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

public class ReelMachineTests
{
    private static List<SimpleSymbol> Marked(MachineScreen screen)
    {
        return screen.Machine.View.Reels.SelectMany(reel => reel.GetSymbolViews()).Where(symbol => symbol.Watermark != null).ToList();
    }

    /// <summary>
    /// The symbol name decides whether marks fit on the reels: Bar leaves room for a win, and Blank
    /// leaves none.
    /// </summary>
    private static void Strips(MachineScreen screen, string symbolName)
    {
        foreach (WeightedSymbol symbol in screen.Machine.View.Reels.SelectMany(reel => reel.ReelSymbols))
        {
            symbol.Symbol.Name = symbolName;
        }
    }

    [Fact]
    public void WonSpinMarksItsMatchesAndPaysTheMultiplierOfTheBet()
    {
        MachineScreen screen = Scene.Fresh();
        User user = UserManager.Instance.User;
        Strips(screen, "Bar");
        // HitRate 1 forces a win that marks 3 or 5 symbols. With a bet of 100, the 3-mark win pays
        // 500 (5×) and the 5-mark win pays 2000 (20×), added to 9900.
        screen.Feature.HitRate = 1;

        string shown = Scene.Play(screen, "press Spin");
        int marks = Marked(screen).Count;
        Assert.Contains(marks, new[] { 3, 5 });
        Assert.Equal(9900 + (marks == 3 ? 500 : 2000), user.Credits);
        Assert.Contains("celebration WatermarkWinCelebration_" + (marks == 3 ? "Small: 500" : "Big: 2000"), shown);
        Assert.All(Marked(screen), symbol => Assert.Equal("WatermarkWinAnim", symbol.Watermark.name));
        Assert.Contains("sound: WatermarkProgressiveJackpot_hit_3", shown);

        // With 50 credits, below the bet of 100, the spin is refused with the OutOfCredits dialog
        // and nothing is taken.
        user.Credits = 50;
        Assert.Contains("dialog OutOfCredits", Scene.Play(screen, "press Spin"));
        Assert.Equal(50, user.Credits);
    }

    [Fact]
    public void WinWithoutRoomIsHeldAndPaidOnceOnALaterLosingSpin()
    {
        MachineScreen screen = Scene.Fresh();
        User user = UserManager.Instance.User;
        // On blank strips the forced win cannot be marked, so only the bet comes off and the win
        // is held.
        Strips(screen, "Blank");
        screen.Feature.HitRate = 1;
        screen.Send("press Spin");
        Assert.Equal(9900, user.Credits);
        Assert.Empty(Marked(screen));

        // The held win lands on the next spin even with HitRate 0: 10000 less two bets is 9800,
        // plus 500 or 2000.
        Strips(screen, "Bar");
        screen.Feature.HitRate = 0;
        screen.Send("press Spin");
        int marks = Marked(screen).Count;
        Assert.Contains(marks, new[] { 3, 5 });
        Assert.Equal(9800 + (marks == 3 ? 500 : 2000), user.Credits);

        // The next losing spin only teases: fewer marks than the smallest win, and nothing paid.
        double credits = user.Credits;
        screen.Feature.TeaseRate = 1;
        screen.Send("press Spin");
        Assert.Equal(credits - 100, user.Credits);
        Assert.InRange(Marked(screen).Count, 1, 2);
        Assert.All(Marked(screen), symbol => Assert.Equal("WatermarkLoseAnim", symbol.Watermark.name));
    }

    [Fact]
    public void FeatureDropFillsToItsLastPhaseAndResetsOnAWin()
    {
        MachineScreen screen = Scene.Fresh();
        // The drop is built by hand with three phases, only the first of them active, and is set
        // as the HUD's feature UI.
        MultiStateFeatureDrop drop = new GameObject("FeatureDrop").AddComponent<MultiStateFeatureDrop>();
        drop.phases = new List<GameObject> { new GameObject("Phase0"), new GameObject("Phase1"), new GameObject("Phase2") };
        drop.phases[1].SetActive(false);
        drop.phases[2].SetActive(false);
        drop.hoverVFX = new GameObject("Hover");
        drop.spinVFX = new GameObject("SpinVFX");
        drop.spinParent = new GameObject("SpinParent").transform;
        drop.VFXDuration = 1;
        screen.HUD.BasicFeatureUI = drop;
        screen.Feature.HitRate = 0;
        screen.Feature.DropRate = 1;

        // One frame after a spin that drops, the spin VFX sits under spinParent and the hover VFX
        // is off. Once the screen is idle, the VFX is gone, hover is back on and the drop is at
        // phase 1.
        screen.Machine.Spin();
        Host.RunFrame();
        Assert.Equal(1, drop.spinParent.childCount);
        Assert.False(drop.hoverVFX.active);
        screen.RunUntilIdle();
        Assert.Equal(0, drop.spinParent.childCount);
        Assert.True(drop.hoverVFX.active);
        Assert.Equal(1, drop.currentState);

        // With hover turned off by hand, two more drops reach phase 2, the last, which alone is
        // shown, and hover stays off.
        drop.hoverVFX.SetActive(false);
        screen.Send("press Spin");
        screen.Send("press Spin");
        Assert.False(drop.hoverVFX.active);
        Assert.Equal(2, drop.currentState);
        Assert.Equal(new[] { false, false, true }, drop.phases.Select(phase => phase.active));

        // A win with no drop resets the drop to phase 0, with only the first phase shown.
        screen.Feature.HitRate = 1;
        screen.Feature.DropRate = 0;
        screen.Send("press Spin");
        Assert.Equal(0, drop.currentState);
        Assert.Equal(new[] { true, false, false }, drop.phases.Select(phase => phase.active));
    }
}
