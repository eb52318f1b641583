using UnityEngine;

public class HealTextMove : MonoBehaviour
{
    private float ySpeed = 0.7f;

    /// <summary>
    /// Moves up 0.7 units every frame, so the speed depends on the frame rate.
    /// </summary>
    void Update()
    {
        transform.position = new Vector2(transform.position.x, transform.position.y + ySpeed);
    }
}
