/*
 * A win's reward; ChallengeManager counts Amount only for "Credits".
 */
namespace Engine
{
    public class Payout
    {
        public string RewardType;
        public double Amount;
    }
}
