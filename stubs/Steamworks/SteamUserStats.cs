// Stand-in for Steamworks.NET (SteamUserStats): not the real thing. Keeps what was set in memory so it
// can be read; nothing is sent anywhere.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly HashSet<string> Achievements = new HashSet<string>();
        public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        /// <summary>The stats as they were at the last StoreStats.</summary>
        public static readonly Dictionary<string, int> StoredStats = new Dictionary<string, int>();

        public static bool SetAchievement(string pchName)
        {
            Achievements.Add(pchName);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            Stats[pchName] = nData;
            return true;
        }

        public static bool StoreStats()
        {
            StoredStats.Clear();
            foreach (KeyValuePair<string, int> kv in Stats)
                StoredStats[kv.Key] = kv.Value;
            return true;
        }

        /// <summary>Forgets everything set. For tests.</summary>
        public static void Reset()
        {
            Achievements.Clear();
            Stats.Clear();
            StoredStats.Clear();
        }
    }
}
