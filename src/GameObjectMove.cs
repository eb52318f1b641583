/*
 * Moves an object in two legs, first easing toward a fixed point and then toward the drop target
 * taken from Levels; on arrival, a mat reports its matID to Levels and the object destroys itself.
 */
using UnityEngine;
using TMPro;

public class GameObjectMove : MonoBehaviour
{
    Levels l;
    public Vector2 target;
    Vector2 target1;
    public int matID;

    private int fase = 1;
    public bool isMat = true;

    float x;
    float y;

    void Awake()
    {
        GameObject sc = GameObject.Find("Scripts");
        l = sc.GetComponent<Levels>();
        target = l.dropTarget.transform.position;
        target1 = new Vector2(710f,470f);
    }


    // Update is called once per frame
    void Update()
    {
        if(target == null) return;
        if (fase == 1)
        {
            // Lerp closes a share of the remaining gap each frame and never quite arrives, so each
            // leg ends once within one unit.
            if (Vector2.Distance(this.gameObject.transform.position, target1) > 1f)
            {
                transform.position = Vector2.Lerp(transform.position, target1, Time.deltaTime * 3f);
            }
            else
            {
                fase = 2;
            }
        }
        if (fase == 2)
        {
            if (Vector2.Distance(this.gameObject.transform.position, target) > 1f)
            {
                transform.position = Vector2.Lerp(transform.position, target, Time.deltaTime * 8f);
            }
            else
            {
                if(isMat) l.UpdateUnMat(matID);
                Destroy (this.gameObject);
            }
        }
    }
}
