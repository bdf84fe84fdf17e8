/*
 * Base for a bonus feature that a machine runs alongside its spins. SimpleMachineRoot.Start calls
 * InitUI and then StartBonusFeature. SimpleMachineView.Spin calls PrespinBonusFeature before the
 * reels turn and PrestopBonusFeature before they stop, then PlayBonusFeature if the feature was
 * won or LoseBonusFeature if not. Both HitRate and DropRate are compared against Random.value.
 */
using System.Collections.Generic;

public abstract class BaseBonusFeatureModifier : Modifier
{
    public List<object> Machines;
    public List<object> SubMachines;
    public string FeatureName;
    public double DropRate;
    public double HitRate;

    // The seconds that the machine waits once the feature has played.
    public int AnimationTime;

    /// <summary>
    /// SubMachines is not a constructor argument and stays null until SetSubMachines is called.
    /// </summary>
    public BaseBonusFeatureModifier(List<object> machines, string featureName, double dropRate, double hitRate)
    {
        Machines = machines;
        FeatureName = featureName;
        DropRate = dropRate;
        HitRate = hitRate;
    }

    public void SetSubMachines(List<object> subMachines)
    {
        SubMachines = subMachines;
    }

    public abstract string GetBonusType();
    public abstract void InitUI(SimpleMachineRoot root);
    public abstract void StartBonusFeature(SimpleMachineView view);
    public abstract void PrespinBonusFeature(SimpleMachineView view, Engine.Spin spin);
    public abstract void PrestopBonusFeature(SimpleMachineView view, Engine.Spin spin);
    public abstract void PlayBonusFeature(SimpleMachineView view, Engine.Spin spin);
    public abstract void LoseBonusFeature(SimpleMachineView view, Engine.Spin spin);
}
