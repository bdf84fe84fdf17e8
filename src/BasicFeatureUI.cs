using System.Collections.Generic;
using UnityEngine;

public class BasicFeatureUI : MonoBehaviour
{
    public virtual void Init(List<object> results)
    {
        string text = "";
        foreach (Dictionary<string, object> result in results)
        {
            text += result["Matches"] + " marks pay x" + result["Multiplier"] + " ";
        }
        GetComponent<TextMesh>().text = text;
    }

    // The plain feature HUD has no phases and no spin effect.
    public virtual void FillNext()
    {
    }

    public virtual void Spin()
    {
    }

    public virtual void Reset()
    {
    }
}
