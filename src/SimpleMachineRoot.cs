/*
 * Starts the bonus feature when the object's Start runs, then launches spins for the view to play
 * out. Spin draws every random outcome up front, so the view only animates a given result.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class SimpleMachineRoot : MonoBehaviour
{
    public UILogic UI;
    public SimpleMachineView View;
    public BaseBonusFeatureModifier BonusFeature;

    private void Start()
    {
        BonusFeature.InitUI(this);
        BonusFeature.StartBonusFeature(View);
    }

    /// <summary>
    /// Takes the bet and draws where each reel stops and whether the feature is won, then turns the reels.
    /// </summary>
    public void Spin()
    {
        User user = UserManager.Instance.User;
        // The view keeps Spinning true until its coroutine ends, AnimationTime wait included, so
        // presses during a spin are ignored.
        if (View.Spinning)
        {
            return;
        }
        // For example, with 50 credits and a bet of 100, nothing is charged and the dialog reads
        // "Out of credits" followed by this object's name.
        if (user.Credits < user.BetAmount)
        {
            UI.DisplayOutOfCreditsDialog(name);
            return;
        }

        user.Credits -= user.BetAmount;
        // The immediate update shows the charge before the reels move.
        UI.CurrentSlotMachineUI.UpdateCredits(user.Credits, true);

        SpinResult result = new SpinResult { Winnings = new List<Winning>(), FinalPositions = new List<int>(), ActiveFeaturesWon = new List<string>() };
        foreach (SimpleReelView reel in View.Reels)
        {
            // Random.Range with int arguments excludes the maximum, so an eight-symbol strip gives
            // stops 0 to 7.
            result.FinalPositions.Add(Random.Range(0, reel.ReelSymbols.Count));
        }
        // Random.value lies in [0, 1], so a HitRate of 0.3 wins the feature on about three spins
        // in ten.
        if (Random.value < BonusFeature.HitRate)
        {
            result.ActiveFeaturesWon.Add(BonusFeature.GetBonusType());
        }

        View.StartCoroutine(View.Spin(new Engine.Spin { BetAmount = user.BetAmount, Result = result, User = user }));
    }
}
