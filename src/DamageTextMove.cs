/*
 * Moves a pooled floating text along an arc. It drifts right faster over time and falls under a
 * steady downward acceleration, then hands itself back to the pool and deactivates.
 */
using UnityEngine;

public class DamageTextMove : MonoBehaviour
{
    private float xSpeed = 2f;
    private float ySpeed = 2f;
    private float xAccel = 0.3f;
    private float yAccel = 5f;

    private float variacionX = 0.3f;
    private float variacionY = 0.3f;
    [System.NonSerialized]
    public DamageTextMove next;
    [System.NonSerialized]
    public ObjectPoolMain objectPool;
 
    private void Awake()
    {
        // Awake runs once per object. The first use therefore starts within 0.3 of 2 on each axis,
        // while reuses start at exactly 2 after the reset below.
        xSpeed = Random.Range(xSpeed - variacionX, xSpeed + variacionX);
        ySpeed = Random.Range(ySpeed - variacionY, ySpeed + variacionY);
    }
    private void Update()
    {
        xSpeed += Time.deltaTime * xAccel;
        ySpeed -= Time.deltaTime * yAccel;
        // The speeds are per frame at the game's 30 frames a second, scaled to the frame's length.
        transform.position = new Vector2(transform.position.x + xSpeed * Time.deltaTime * 30, transform.position.y + ySpeed * Time.deltaTime * 30);
        // ySpeed starts near 2 and loses 5 per second, so it passes −10 about 2.4 seconds after a
        // reset and the text is recycled.
        if(ySpeed < -10)
        {
            objectPool.ConfigureDeactivatedBullet(this);
            xSpeed = 2f;
            ySpeed = 2f;
            gameObject.SetActive(false);
        }
    }
}
