using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        // Points from the explosion centre to the body; bodies beyond the radius get no force.
        Vector3 offset = body.transform.position - explosionPosition;
        if (offset.magnitude > explosionRadius)
        {
            return;
        }
        
        // Falls off with distance over radius, from 1 at the centre to 0 at the radius.
        float wearoff = 1f - offset.magnitude / explosionRadius;
        body.AddForce(offset.normalized * explosionForce * wearoff);
    }

    /// <summary>
    /// Applies the force to every rigidbody with a collider inside the circle; upwardsModifier is
    /// never read.
    /// </summary>
    public static void CastAddExplosionForce(float explosionForce, Vector2 explosionPosition, float explosionRadius, float upwardsModifier = 0f, int layerMask = -5)
    {
        Collider2D[] overlappedColliders = Physics2D.OverlapCircleAll(explosionPosition, explosionRadius, layerMask);
        for (int i = 0; i < overlappedColliders.Length; i++)
        {
            Collider2D col = overlappedColliders[i];
            Rigidbody2D target = col.attachedRigidbody;
            if (target != null)
            {
                AddExplosionForce(target, explosionForce, explosionPosition, explosionRadius);
            }
        }
    }
}
