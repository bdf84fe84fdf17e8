/// <summary>
/// Empty condition type; GameEvent accepts a list of them but keeps none.
/// </summary>
public class Condition
{
}
