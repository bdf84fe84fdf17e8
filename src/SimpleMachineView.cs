/*
 * Plays one drawn spin as a coroutine. It sets Spinning, then calls the feature UI's Spin and the
 * feature's prespin hook. It shows TURNS frames of each reel a few positions past its stop, calls
 * prestop, and stops the reels one per frame. It then plays the feature, resetting the feature UI,
 * or loses it. It may fill the feature UI by DropRate, waits AnimationTime seconds and clears
 * Spinning. Root.UI.CurrentSlotMachineUI must already be set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleMachineView : MonoBehaviour
{
    public const int TURNS = 3;
    public SimpleMachineRoot Root;
    public List<SimpleReelView> Reels = new List<SimpleReelView>();
    public float SpinReelsSpeed;
    public bool Spinning = false;

    public IEnumerator Spin(Engine.Spin spin)
    {
        Spinning = true;
        BasicFeatureUI featureUI = Root.UI.CurrentSlotMachineUI.BasicFeatureUI;
        BaseBonusFeatureModifier feature = Root.BonusFeature;

        featureUI.Spin();
        feature.PrespinBonusFeature(this, spin);
        for (int turn = TURNS; turn > 0; turn--)
        {
            foreach (SimpleReelView reel in Reels)
            {
                // For example, with a stop of 6 on an eight-symbol strip, the turns show the strip
                // from 9, 8 and 7. Turn wraps these to 1, 0 and 7, so the reel steps backward into
                // 6.
                reel.Turn(spin.Result.FinalPositions[reel.ReelIndex] + turn);
            }
            yield return null;
        }

        feature.PrestopBonusFeature(this, spin);
        foreach (SimpleReelView reel in Reels)
        {
            reel.Stop(spin.Result.FinalPositions[reel.ReelIndex]);
            // Yielding after each reel stops the reels on separate frames, left to right.
            yield return null;
        }

        if (spin.Result.ActiveFeaturesWon.Count > 0)
        {
            feature.PlayBonusFeature(this, spin);
            featureUI.Reset();
        }
        else
        {
            feature.LoseBonusFeature(this, spin);
        }

        if (Random.value < feature.DropRate)
        {
            featureUI.FillNext();
        }

        // Spinning stays true through this wait, so SimpleMachineRoot.Spin refuses new spins until
        // it ends.
        yield return new WaitForSeconds(feature.AnimationTime);
        Spinning = false;
    }
}
