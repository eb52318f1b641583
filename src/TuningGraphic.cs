/*
 * Builds a four-corner mesh at startup and shows it with the assigned material through this
 * object's MeshFilter and MeshRenderer, which must both be present. The shape is not a rectangle:
 * the top-left corner sits at y 150 and the top-right at y 100. Both triangles share one winding
 * order, so they face the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TuningGraphic : MonoBehaviour
{
    public Material mat;
    // Start is called before the first frame update
    private void Start()
    {
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[4];

        vertices[0] = new Vector3(-100, -100);
        vertices[1] = new Vector3(-100, 150);
        vertices[2] = new Vector3(100, 100);
        vertices[3] = new Vector3(100, -100);

        mesh.vertices = vertices;

        int[] tris = new int[6];

        // upper left triangle
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;
        // lower right triangle
        tris[3] = 0;
        tris[4] = 2;
        tris[5] = 3;

        mesh.triangles = tris;

        GetComponent<MeshRenderer>().material = mat;

        GetComponent<MeshFilter>().mesh = mesh;
    }
}
