using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class MenuMove : MonoBehaviour
{
    public GameObject go;
    float animationTime = 0.4f;
    float desplazar = 100f;
    Coroutine co;
    Vector2 finalPos;

    /// <summary>
    /// A menu that starts on the right is pulled 100 units left, so a later slide can toggle it by
    /// desplazar.
    /// </summary>
    private void Start()
    {
        if (go.transform.localPosition.x > 0)
        {
            go.transform.localPosition = new Vector2(go.transform.localPosition.x - desplazar, go.transform.localPosition.y);
        }
    }

    /// <summary>
    /// A click during a slide finishes that slide at once, then slides back from there.
    /// </summary>
    public void MoverMenu()
    {
        if (co != null)
        {
            StopCoroutine(co);
            go.transform.localPosition = finalPos;
            co = StartCoroutine(Mover());
        }
        else
        {
            co = StartCoroutine(Mover());
        }
    }

    private IEnumerator Mover()
    {
        float t = 0;
        Vector2 currentPos = go.transform.localPosition;

        // Direction comes from the current x: left of zero slides right, otherwise left.
        if (currentPos.x < 0)
        {
            finalPos = new Vector2(currentPos.x + desplazar, currentPos.y);
        }
        else
        {
            finalPos = new Vector2(currentPos.x - desplazar, currentPos.y);
        }

        while (t < 1f)
        {
            // t reaches 1 after animationTime seconds whatever the frame rate; Lerp clamps the
            // overshoot so the last frame lands on finalPos.
            t += Time.deltaTime / animationTime;
            go.transform.localPosition = Vector2.Lerp(currentPos, finalPos, t);
            yield return null;
        }
    }
}
