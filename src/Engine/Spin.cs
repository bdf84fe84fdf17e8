/*
 * One spin's bet, drawn result and user, passed to view and feature hooks.
 */
namespace Engine
{
    public class Spin
    {
        public double BetAmount;
        public SpinResult Result;
        public User User;
    }
}
