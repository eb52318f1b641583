using UnityEngine;

public class HealTextMove : MonoBehaviour
{
    private float ySpeed = 0.7f;

    /// <summary>
    /// Moves up 0.7 units a frame at the game's 30 frames a second, scaled to the frame's length.
    /// </summary>
    void Update()
    {
        transform.position = new Vector2(transform.position.x, transform.position.y + ySpeed * Time.deltaTime * 30);
    }
}
