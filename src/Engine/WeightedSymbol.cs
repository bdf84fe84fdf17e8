/*
 * Wraps a Symbol as one entry of a reel strip.
 */
namespace Engine
{
    public class WeightedSymbol
    {
        public Symbol Symbol;
    }
}
