/*
 * Player state: exp, bet, level, and named resource counts and dates. Credits is stored as the
 * "Credits" resource. GetResource returns a new zero Resource for a missing name without storing
 * it, so changing that object has no effect. SetResource replaces an entry, and UpdateResource
 * adds to the stored count. CheckLevelUp moves up at most one level per call and grants that
 * level's credits.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class User
    {
        public double Exp;
        public double BetAmount;
        public bool MuteAll;
        public Level Level = new Level { LevelNum = 1 };
        public List<string> ActivePromotionalEvents = new List<string>();
        public List<string> ScheduledPromotionalEvents = new List<string>();
        public Dictionary<string, Resource> Resources = new Dictionary<string, Resource>();
        public Dictionary<string, DateTime> Dates = new Dictionary<string, DateTime>();

        public double Credits
        {
            get { return GetResource("Credits").Count; }
            set { SetResource("Credits", value); }
        }

        public Resource GetResource(string name)
        {
            return Resources.ContainsKey(name) ? Resources[name] : new Resource { Name = name, Count = 0 };
        }

        public void SetResource(string name, double count)
        {
            Resources[name] = new Resource { Name = name, Count = count };
        }

        public void UpdateResource(Resource resource)
        {
            SetResource(resource.Name, GetResource(resource.Name).Count + resource.Count);
        }

        public void SetDate(string name, DateTime date)
        {
            Dates[name] = date;
        }

        public DateTime? GetDate(string name)
        {
            if (Dates.ContainsKey(name))
            {
                return Dates[name];
            }
            return null;
        }

        public double GetExpRewardForSpin(double betAmount, double multiplier)
        {
            return betAmount * multiplier;
        }

        public bool CheckLevelUp()
        {
            Level next = new Level { LevelNum = Level.LevelNum + 1 };
            if (Exp < next.ExpRequired)
            {
                return false;
            }
            // For example, at level 1 with 1000 exp, level 2 needs 500 * 2 * 1 = 1000, so the user
            // rises and gains 200 credits. With 3000 exp, a second call reaches level 3.
            Level = next;
            Credits += next.CreditGrant;
            return true;
        }
    }
}
