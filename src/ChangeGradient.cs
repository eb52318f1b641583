/*
 * Tints a UI gradient from a scrollbar's position, blending both vertices from a pale colour
 * toward darker ones. The effect is scaled by how many children the floor container holds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ChangeGradient : MonoBehaviour
{
    public UnityEngine.UI.Extensions.Gradient g;
    public Scrollbar s;
    public Transform floorContainer;

    Color32 col = new Color32(232, 247, 255, 255);
    Color32 col2 = new Color32(1, 12, 17, 255);
    Color32 col3 = new Color32(82, 120, 140, 255);

    float maxF = 10;
    

    public void Cambiar()
	{
        // Dividing by the float maxF avoids integer division. With 5 floors f is 0.5, so a
        // scrollbar at 1 gives PingPong(0.5, 1) = 0.5, a half-way blend. From 10 floors on, f is
        // capped at 1.
        float f = floorContainer.childCount / maxF;
        if(f > 1)
		{
            f = 1;
		}
        g.Vertex1 = Color.Lerp(col, col3, Mathf.PingPong(s.value * f, 1));
        g.Vertex2 = Color.Lerp(col, col2, Mathf.PingPong(s.value * f, 1));
    }
}
