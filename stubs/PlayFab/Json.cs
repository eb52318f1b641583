// Stand-in for the PlayFab client SDK's JSON helpers (PlayFab.Json): not the real SDK. Forwards to
// Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.Json
{
    /// <summary>A JSON object as the cloud-script results hand it over; ToString gives its JSON.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public static class PlayFabSimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
