/*
 * Challenge data: Type decides which ChallengeManager events add Progress toward Target.
 */
namespace Engine
{
    public class Challenge
    {
        public string Type;
        public double Target;
        public double Progress;
    }
}
