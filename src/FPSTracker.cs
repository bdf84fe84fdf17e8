using System.Collections.Generic;
using UnityEngine;

public class FPSTracker : MonoBehaviour
{
    public const float REPORT_SECONDS = 10;
    public static string[] ExternalFPSOverrides;
    private int frames = 0;
    private float since = Time.time;

    private void Update()
    {
        frames++;
        if (Time.time - since >= REPORT_SECONDS)
        {
            // The HTML5 game measures its own rate and sends it, which then replaces ours.
            string fps = ExternalFPSOverrides != null ? string.Join("-", ExternalFPSOverrides) : (frames / (Time.time - since)).ToString();
            StatsManager.Instance.LogEvent("fps", new Dictionary<string, object> { { "fps", fps } });
            frames = 0;
            since = Time.time;
        }
    }
}
