/*
 * Destroys its own GameObject after timeAlive seconds of summed frame time, counted by a coroutine
 * that Start launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelfDelete : MonoBehaviour
{
    public double timeAlive = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        StartCR();
    }

    public void StartCR()
    {
        StartCoroutine(desactivar());
    }

    IEnumerator desactivar()
    {
        // A negative timeAlive is clamped to 0, so the object is then destroyed on the coroutine's
        // first frame.
        double duration = System.Math.Max(timeAlive, 0);
        double totalTime = 0f;

        while (totalTime <= duration)
        {
            totalTime += Time.deltaTime;

            if(totalTime >= duration)
            {
                Destroy(this.gameObject);
            }

            yield return null;
        }
        
    }
}
