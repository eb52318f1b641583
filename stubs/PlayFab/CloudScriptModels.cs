// Stand-in for the PlayFab client SDK (PlayFab.CloudScriptModels): not the real SDK. The scripts only
// import this namespace; it holds only an empty marker type, since a namespace needs a type to exist.
namespace PlayFab.CloudScriptModels
{
    public static class ImportedOnly { }
}
