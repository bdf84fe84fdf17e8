/*
 * One reel: a strip of weighted symbols plus a fixed number of visible symbol objects. The objects
 * are created on first request, and Turn points them at consecutive strip entries. Stop turns to
 * the final position, then raises OnReelStopped. OnSymbolRotation fires for every visible symbol
 * on each turn, the stop included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimpleReelView : MonoBehaviour
{
    public int ReelIndex;
    public List<Engine.WeightedSymbol> ReelSymbols = new List<Engine.WeightedSymbol>();
    public int VisibleSymbolHeight;
    public event Action<SimpleReelView, SimpleSymbol> OnSymbolRotation;
    public event Action<SimpleReelView> OnReelStopped;
    private List<SimpleSymbol> symbolViews;

    /// <summary>
    /// The symbols shown, top first. The reel starts at position 0.
    /// </summary>
    public List<SimpleSymbol> GetSymbolViews()
    {
        if (symbolViews == null)
        {
            symbolViews = new List<SimpleSymbol>();
            for (int row = 0; row < VisibleSymbolHeight; row++)
            {
                GameObject symbol = new GameObject("Symbol" + row);
                symbol.transform.parent = transform;
                symbolViews.Add(symbol.AddComponent<SimpleSymbol>());
                // ReelSymbols needs at least VisibleSymbolHeight entries by the first call, or
                // this indexing throws.
                symbolViews[row].WeightedSymbol = ReelSymbols[row];
            }
        }
        return symbolViews;
    }

    // Shows the strip from position on, wrapping around its end.
    public void Turn(int position)
    {
        List<SimpleSymbol> symbols = GetSymbolViews();
        for (int row = 0; row < symbols.Count; row++)
        {
            // For example, with eight symbols, three rows and position 6, the rows show entries 6,
            // 7 and 0: Bell, Blank, Cherry on the example strip.
            symbols[row].WeightedSymbol = ReelSymbols[(position + row) % ReelSymbols.Count];
            if (OnSymbolRotation != null)
            {
                OnSymbolRotation(this, symbols[row]);
            }
        }
    }

    public void Stop(int position)
    {
        Turn(position);
        if (OnReelStopped != null)
        {
            OnReelStopped(this);
        }
    }
}
