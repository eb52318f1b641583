// Stand-in for the PlayFab game server: not the real thing. Keeps one player's account in a JSON file
// (path from the environment variable PLAYFAB_STANDIN_FILE, default playfab-standin.json in the
// working directory), read at first use and written after every change, so a save survives a
// restart. Server time is the machine's UTC clock at start-up plus the engine's game time; it
// goes on from the file's last write when that is later, so it never goes back.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace PlayFab
{
    public static class PlayFabStandIn
    {
        /// <summary>Virtual-currency code of Derium.</summary>
        internal const string Derium = "DE";

        static string path;
        static Account account;
        static Dictionary<string, string> titleData;
        static DateTime startUtc = DateTime.UtcNow;

        /// <summary>
        /// Forgets the loaded account, so the next call re-reads PLAYFAB_STANDIN_FILE and its file;
        /// restarts the server clock (a restart on the same file does not turn it back) and drops
        /// title data set by SetTitleData. For tests.
        /// </summary>
        public static void Reset()
        {
            // A restart on the same player's file goes on from the clock's last reading: the game
            // time waited has passed for the server too.
            DateTime last = Now;
            bool samePlayer = path != null && path == FilePath;
            path = null;
            account = null;
            titleData = null;
            startUtc = samePlayer && last > DateTime.UtcNow ? last : DateTime.UtcNow;
        }

        static string FilePath => Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYFAB_STANDIN_FILE") ?? "playfab-standin.json");

        internal static Account Account
        {
            get
            {
                if (account == null)
                {
                    path = FilePath;
                    account = File.Exists(path) ? JsonConvert.DeserializeObject<Account>(File.ReadAllText(path)) : new Account();
                    // The clock never goes back: it goes on from the file's last write
                    if (account.LastTime > Now) startUtc = account.LastTime.AddSeconds(-UnityEngine.Time.time);
                }
                return account;
            }
        }

        internal static void Save()
        {
            account.LastTime = Now;
            File.WriteAllText(path, JsonConvert.SerializeObject(account, Formatting.Indented));
        }

        internal static DateTime Now
        {
            get { return startUtc.AddSeconds(UnityEngine.Time.time); }
        }

        /// <summary>
        /// Sets one title-data key until the next Reset, as the title's manager would on the server
        /// (e.g. "runningEvent" to start an event). For tests.
        /// </summary>
        public static void SetTitleData(string key, string value)
        {
            TitleData[key] = value;
        }

        /// <summary>Title data from PlayFab/title-data.json, embedded in this assembly.</summary>
        internal static Dictionary<string, string> TitleData
        {
            get
            {
                if (titleData == null)
                {
                    using (Stream s = typeof(PlayFabStandIn).Assembly.GetManifestResourceStream("PlayFab.title-data.json"))
                    using (StreamReader r = new StreamReader(s))
                    {
                        titleData = JsonConvert.DeserializeObject<Dictionary<string, string>>(r.ReadToEnd());
                    }
                }
                return titleData;
            }
        }
    }

    /// <summary>The stored account: what the server keeps for the one player.</summary>
    internal class Account
    {
        public string CustomId;
        public string DisplayName = "Player";
        public Dictionary<string, string> UserData = new Dictionary<string, string>();
        public Dictionary<string, string> ReadOnlyData = new Dictionary<string, string>();
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>() { { PlayFabStandIn.Derium, 0 } };
        public List<string> Inventory = new List<string>();
        /// <summary>The server time of the last write.</summary>
        public DateTime LastTime;
    }
}
