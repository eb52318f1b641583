using UnityEngine;


public class GridFit : MonoBehaviour
{
    int activeChilds = 0;
    float row2 = 40f;

    // Start is called before the first frame update
    void Start()
    {
        FixGrid();
    }


    public void FixGrid()
    {
        activeChilds = 0;
        foreach (Transform child in transform){
            // Only icons active in the hierarchy count toward the size.
            if(child.gameObject.activeInHierarchy) activeChilds++;
        }
        // Past nine icons, the width stops growing and the height switches to the two-row value;
        // up to nine it is the one-row value.
        if (activeChilds > 9)
        {
            activeChilds = 9;
            row2 = 70f;
        }
        else row2 = 40f;

        // Each icon adds 30 to the width, plus 10 padding. For example, 4 icons give a width of
        // 130 and 12 icons give 280.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2((activeChilds * 30) + 10, row2);
    }

}
