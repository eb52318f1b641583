// Stand-in for the PlayFab client SDK (PlayFabError): not the real SDK. The error a call hands to its
// error callback.
using System.Collections.Generic;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }
}
