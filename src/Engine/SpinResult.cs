/*
 * A drawn spin: one stop per reel, winnings, and features won.
 */
using System.Collections.Generic;

namespace Engine
{
    public class SpinResult
    {
        public List<Winning> Winnings;
        public List<int> FinalPositions;
        public List<string> ActiveFeaturesWon;
    }
}
