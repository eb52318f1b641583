/*
 * Extension methods that show or hide any GameObject by setting its active state.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void MostrarGO(this GameObject go)
    {
        go.SetActive(true);
    }

    public static void OcultarGO(this GameObject go)
    {
        go.SetActive(false);
    }
}
