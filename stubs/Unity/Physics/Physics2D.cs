// Stand-in for UnityEngine.Physics2D: point, ray and circle queries over the active colliders' shapes, layer masks
// honoured; no simulation. Also sends OnMouseDown/OnMouseUp/OnMouseUpAsButton to the collider under a press, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        /// <summary>The project's layer names (Unity keeps them in the project settings; the host names them).</summary>
        public static void SetLayerName(int layer, string name) { s_Names[layer] = name; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers { get; set; } = true;

        static Collider2D s_MouseDownOn;

        static Physics2D()
        {
            Engine.BeforeUpdate += DispatchMouse;
        }

        /// <summary>Makes sure the mouse dispatch is hooked (the host calls it once at start).</summary>
        public static void Init() { }

        static IEnumerable<Collider2D> Active(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && (queriesHitTriggers || !c.isTrigger));
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapPointAll(point, layerMask).FirstOrDefault();
        }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Active(layerMask).Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).ToArray();
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Active(layerMask).Where(c => c.DistanceTo(point) <= radius).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                foreach (Collider2D c in OverlapPointAll(origin, layerMask))
                    hits.Add(new RaycastHit2D { collider = c, point = origin, normal = Vector2.zero, distance = 0f, fraction = 0f });
                return hits.ToArray();
            }
            Vector2 dir = direction.normalized;
            // An infinite distance is cut to 1000 units here, so nothing farther is hit, unlike
            // Unity, which casts without that limit.
            float max = float.IsInfinity(distance) ? 1000f : distance;
            // Hits are found by sampling the ray every 0.02 units, so point and distance can lie
            // up to one step past the shape's edge and a shape thinner than a step can be missed;
            // Unity finds the exact contact.
            const float step = 0.02f;
            foreach (Collider2D c in Active(layerMask))
            {
                for (float d = 0f; d <= max; d += step)
                {
                    Vector2 p = origin + dir * d;
                    if (!c.OverlapPoint(p)) continue;
                    // The normal is the reversed ray direction here, not the surface normal Unity
                    // reports.
                    hits.Add(new RaycastHit2D { collider = c, point = p, normal = -dir, distance = d, fraction = d / max });
                    break;
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static void DispatchMouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            if (Input.GetMouseButtonDown(0))
            {
                s_MouseDownOn = UnderMouse(cam);
                if (s_MouseDownOn != null) s_MouseDownOn.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && s_MouseDownOn != null)
            {
                Collider2D pressed = s_MouseDownOn;
                s_MouseDownOn = null;
                if (pressed == null) return;
                pressed.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (UnderMouse(cam) == pressed) pressed.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }

        static Collider2D UnderMouse(Camera cam)
        {
            Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
            return OverlapPointAll(world, DefaultRaycastLayers & cam.cullingMask).FirstOrDefault();
        }
    }
}
