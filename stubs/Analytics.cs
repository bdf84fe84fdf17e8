// Stand-in for the analytics service: it receives the game's events from StatsManager and prints them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string name, Dictionary<string, object> properties)
        {
            Console.WriteLine("analytics: " + name + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
