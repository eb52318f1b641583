using UnityEngine;
using UnityEngine.UI;

public class StarAnimation : MonoBehaviour
{
    CanvasGroup CG;
    float t;
    float intervalMin = 0.3f;
    float intervalMax = 1.0f;
    float interval;
    bool vis = true;
    float vX = 0.5f, vY = 0.5f;

    void Awake()
    {
        // The int overload of Range excludes 2, so rnd is 0 or 1 and about half the stars drift
        // left.
        var rnd = UnityEngine.Random.Range(0, 2);
        vX = rnd == 0 ? -vX : vX;

        CG = transform.GetComponent<CanvasGroup>();
    }

    void Start()
    {
        IntervalUpdate();
    }

    void Update()
    {
        t += Time.deltaTime;

        if (t > interval)
        {
            vis = !vis;
            t = 0;

            IntervalUpdate();
            VisUpdate();
        }

        // Moves by (vX, vY) each frame, not each second; vY drops 0.1 per frame, so from 0.5 the
        // star rises for about five frames, then falls.
        transform.localPosition = new Vector2(transform.localPosition.x + vX, transform.localPosition.y + vY);
        vY -= 0.1f;
    }

    void IntervalUpdate()
    {
        interval = Random.Range(intervalMin, intervalMax);
    }

    void VisUpdate()
    {
        CG.alpha = vis ? 1 : 0;
    }
}
