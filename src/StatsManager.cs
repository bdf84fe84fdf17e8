/*
 * Sends analytics events through AnalyticsService, and Milestone wraps a name in a "milestone"
 * event. Heartbeat totals build up under flow_source keys. The whole dictionary goes out on the
 * first append at or after the due time, and a new one starts with the next due time
 * HEARTBEAT_SECONDS later.
 */
using System.Collections.Generic;
using Analytics;
using UnityEngine;

public class StatsManager
{
    public const float HEARTBEAT_SECONDS = 60;
    public static readonly StatsManager Instance = new StatsManager();

    private Dictionary<string, object> heartbeat = new Dictionary<string, object>();
    /// <summary>
    /// The first heartbeat is due one interval after the static instance is created.
    /// </summary>
    private float nextHeartbeat = Time.time + HEARTBEAT_SECONDS;

    public void LogEvent(string name, Dictionary<string, object> properties)
    {
        AnalyticsService.LogEvent(name, properties);
    }

    public void Milestone(string name)
    {
        LogEvent("milestone", new Dictionary<string, object> { { "name", name } });
    }

    /// <summary>
    /// Totals are kept by flow and source, and go out as one heartbeat event once its time has come.
    /// </summary>
    public void AppendHeartbeatStatsData(string flow, string source, double amount)
    {
        string key = flow + "_" + source;
        // For example, calls with ("credits", "spin", 100) and then 50 leave "credits_spin" at
        // 150.
        heartbeat[key] = (heartbeat.ContainsKey(key) ? (double)heartbeat[key] : 0) + amount;

        // The time is checked only here, so a due heartbeat waits for the next append.
        if (Time.time >= nextHeartbeat)
        {
            LogEvent("heartbeat", heartbeat);
            heartbeat = new Dictionary<string, object>();
            nextHeartbeat = Time.time + HEARTBEAT_SECONDS;
        }
    }
}
