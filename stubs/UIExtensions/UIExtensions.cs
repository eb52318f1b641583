// Stand-in for the Unity UI Extensions package (UIPolygon, Gradient) so the game's scripts run
// without Unity. Not the real UI Extensions: nothing is drawn; the components keep their values.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UIPolygon : MaskableGraphic
    {
        // One distance per vertex, closing vertex included: sized for the scene's 11-sided stat
        // graph (TuningLogic writes indices 0..10).
        public float[] VerticesDistances = new float[12];
    }

    public class Gradient : BaseMeshEffect
    {
        public Color Vertex1 = Color.white;
        public Color Vertex2 = Color.black;
    }
}
