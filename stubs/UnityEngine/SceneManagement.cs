// Stand-in for UnityEngine.SceneManagement so the game's scripts, which only import it, build
// without Unity. Not the real UnityEngine: there is one scene, supplied by the engine stand-in.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
