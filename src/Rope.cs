/*
 * Speeds up balls that hit the rope from above by adding addX to their horizontal speed.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Transform parent;
    public float addX;
    private Vector2 velocity;

    void Start()
    {

    }

    bool IsInRope(Vector3 position)
    {
        // A ball counts as on the rope within 2.7 units sideways of parent and above this object.
        if (Mathf.Abs(position.x - parent.position.x) <= 2.7f)
        {
            if (position.y > transform.position.y)
            {
                return true;
            }
        }
        return false;
    }
    
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            if (this.IsInRope(other.transform.position))
            {
                this.velocity = other.rigidbody.velocity;
                // Pushes the ball further the way it is already moving. Mathf.Sign gives 1 for
                // zero, so a ball falling straight down is pushed right.
                this.velocity.x += addX * Mathf.Sign(this.velocity.x);
                other.rigidbody.velocity = this.velocity;
            }
        }
    }
}
