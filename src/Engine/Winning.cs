/*
 * One winning of a spin, holding its payout.
 */
namespace Engine
{
    public class Winning
    {
        public Payout Payout;
    }
}
