/*
 * A visible reel cell; MachineScreen prints a * after it when Watermark is set.
 */
using UnityEngine;

public class SimpleSymbol : MonoBehaviour
{
    public Engine.WeightedSymbol WeightedSymbol;
    public GameObject Watermark;

    public string SymbolName
    {
        get { return WeightedSymbol.Symbol.Name; }
    }
}
