namespace Engine
{
    public class Level
    {
        public int LevelNum;

        public double CreditGrant
        {
            get { return LevelNum * 100; }
        }

        // The total exp at which this level is reached: 0, 1000, 3000, 6000...
        public double ExpRequired
        {
            get { return 500 * LevelNum * (LevelNum - 1); }
        }
    }
}
