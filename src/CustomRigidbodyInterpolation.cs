using UnityEngine;

/// <summary>
/// Moves the transform between the last two physics positions so rendering stays smooth when frames
/// and fixed steps do not line up.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class CustomRigidbodyInterpolation : MonoBehaviour
{

    Transform transform;
    Rigidbody2D rigidbody;

    Vector3 lastPosition;
    Vector3 position;

    void Start ()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody2D>();
        
        position = lastPosition = transform.position;
    }
     
    void FixedUpdate ()
    {
        // Disable the Rigidbody2D built in interpolation
        rigidbody.interpolation = RigidbodyInterpolation2D.None;
        // Puts the transform back on the body before the step, so the drawn, lagging position is
        // not synced into the physics.
        transform.position = new Vector3(rigidbody.position.x, rigidbody.position.y, transform.position.z);
        // A coroutine is started every fixed step so the position is read only after that step's
        // physics has run.
        StartCoroutine(UpdatePosition());
    }
     
    System.Collections.IEnumerator UpdatePosition ()
    {
        //wait for a physics update
        yield return new WaitForFixedUpdate();
        
        //update our position and last position
        lastPosition = position;
        position = new Vector3(rigidbody.position.x, rigidbody.position.y, position.z);
    }
     
    void Update ()
    {
        //calculate how much time we are into our physics update
        float x = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;

        // Draws the object one physics step behind, halfway between the previous and current
        // positions when x is 0.5.
        transform.position = Vector3.Lerp(lastPosition, position, x);
    }
}
