using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a tooltip next to the cursor, on whichever side of the cursor faces the screen's centre.
/// </summary>
public class TooltipsFollowMouse : MonoBehaviour {

	CanvasGroup cg;
	GameObject panel;
	HorizontalLayoutGroup h;
	RectTransform r;

	void Start()
	{
		cg = gameObject.transform.GetComponent<CanvasGroup>();
		// Requires a child named "Panel", or .gameObject on the null result throws.
		panel = gameObject.transform.Find("Panel").gameObject;
		h = GetComponent<HorizontalLayoutGroup>();
		r = GetComponent<RectTransform>();
	}

	
	// Update is called once per frame
	void Update ()
	{
		//We are changing the position of the Tooltips if appears very close to a border
		if (cg.alpha != 0)
		{
			// Screen.width / 2 is integer division. For example, 1365 / 2 gives 682.
			if(Input.mousePosition.x > Screen.width / 2)
            {
                // A pivot x of 1 puts the tooltip's right edge 40 px left of the cursor, so it
                // extends toward the screen's centre.
                transform.position = new Vector3(Input.mousePosition.x - 40, Input.mousePosition.y, Input.mousePosition.z);
                h.childAlignment = TextAnchor.UpperRight;
                r.pivot = new Vector2(1,0.5f);
            }
            else
            {
                // A pivot x of 0 puts the left edge 40 px right of the cursor, so it grows
                // rightward.
                transform.position = new Vector3(Input.mousePosition.x + 40, Input.mousePosition.y, Input.mousePosition.z);
                h.childAlignment = TextAnchor.UpperLeft;
                r.pivot = new Vector2(0, 0.5f);
            }
		}
	}
}
