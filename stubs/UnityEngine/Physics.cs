// Stand-in for the Unity engine: physics (Physics, Physics2D, colliders, Rigidbody2D, hits). Inert but
// for Physics.Raycast, which hits the nearest enabled BoxCollider of an active object (its box along
// the world axes); 2D overlap queries hit nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var nearest = maxDistance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                // The ray's entry into the box: the latest of its entries into the three slabs.
                var half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                var centre = box.transform.position;
                float enter = 0f, exit = nearest;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float origin = ray.origin[axis], direction = ray.direction[axis], low = centre[axis] - Mathf.Abs(half[axis]), high = centre[axis] + Mathf.Abs(half[axis]);
                    if (Mathf.Abs(direction) < 1e-6f)
                    {
                        exit = origin < low || origin > high ? -1f : exit;
                        continue;
                    }
                    float t0 = (low - origin) / direction, t1 = (high - origin) / direction;
                    enter = Mathf.Max(enter, Mathf.Min(t0, t1));
                    exit = Mathf.Min(exit, Mathf.Max(t0, t1));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter };
                }
            }
            return nearest < maxDistance;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) { return new Collider2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return new Collider2D[0]; }
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) { return new Collider2D[0]; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }
}
