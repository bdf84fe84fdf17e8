/*
 * Holds a pick config with a single count, RewardRequiredPicks.
 */
namespace Engine
{
    public class MatchXPickFeature
    {
        public PickConfig Config;

        public class PickConfig
        {
            public int RewardRequiredPicks;
        }
    }
}
