/*
 * Destroys its own GameObject once summed frame times reach 0.2 seconds, through a coroutine that
 * Start launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelfActiveOff : MonoBehaviour
{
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
        double duration = 0.2f;
        double totalTime = 0f;

        while (totalTime <= duration)
        {
            // At 60 fps, about 0.0167 seconds per frame, this takes roughly 12 frames.
            totalTime += Time.deltaTime;

            if(totalTime >= duration)
            {
                Destroy(this.gameObject);
            }

            yield return null;
        }
    }
}
