/*
 * A reel symbol; Name is what the screen prints for it.
 */
namespace Engine
{
    public class Symbol
    {
        public string Name;
    }
}
