/*
 * Holds the single User, starting with 10000 credits, and saves it as JSON under the "User"
 * PlayerPrefs key; only force writes PlayerPrefs to disk at once. The exp multiplier for a machine
 * comes from a per-machine resource, and experiments read per-name resource counts.
 */
using Engine;
using Newtonsoft.Json;
using UnityEngine;

public class UserManager
{
    public static readonly UserManager Instance = new UserManager();

    public User User = new User { Credits = 10000 };

    public void Save(bool force = false)
    {
        PlayerPrefs.SetString("User", JsonConvert.SerializeObject(User));
        if (force)
        {
            PlayerPrefs.Save();
        }
    }

    public double GetExpMultiplier(string machineName)
    {
        Resource multiplier = User.GetResource(machineName + "_ExpMultiplier");
        // For example, an "Example_ExpMultiplier" count of 2 gives 2, while a count of 0 or a
        // missing resource gives 1.
        return multiplier.Count > 0 ? multiplier.Count : 1;
    }

    public double GetExperiment(string name)
    {
        return User.GetResource("Experiment_" + name).Count;
    }
}
