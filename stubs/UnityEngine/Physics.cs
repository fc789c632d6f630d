// Stand-in for the Unity engine: physics (Physics, Physics2D, colliders, Rigidbody2D, hits). Keeps what is set;
// Physics.Raycast hits the enabled box colliders of active objects on the mask's layers (a ray that starts inside
// a box does not hit it, as in Unity); Physics2D.OverlapAreaAll finds the 2D box colliders that overlap the area;
// other queries hit nothing.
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
            return Raycast(ray, out hitInfo, maxDistance, -1);
        }

        // The nearest box along the ray within maxDistance. Each box is tested in its own space, where
        // it is the axis-aligned box of its size around the origin; the ray's parameter stays the same.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var nearest = float.PositiveInfinity;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                var origin = box.transform.InverseTransformPoint(ray.origin);
                var direction = box.transform.InverseTransformVector(ray.direction);
                var half = box.size * 0.5f;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    if (Mathf.Abs(direction[axis]) < 1e-9f)
                    {
                        if (Mathf.Abs(origin[axis]) > half[axis])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    var a = (-half[axis] - origin[axis]) / direction[axis];
                    var b = (half[axis] - origin[axis]) / direction[axis];
                    enter = Mathf.Max(enter, Mathf.Min(a, b));
                    exit = Mathf.Min(exit, Mathf.Max(a, b));
                }
                if (enter <= exit && enter >= 0f && enter <= maxDistance && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return !float.IsPositiveInfinity(nearest);
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) { return new Collider2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return new Collider2D[0]; }

        // The active, enabled box colliders whose box (at the transform's position plus offset,
        // unscaled, axis-aligned) overlaps the area; boxes that only touch it are not hit.
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            var hits = new System.Collections.Generic.List<Collider2D>();
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var box in go.GetComponents<BoxCollider2D>())
                {
                    var center = new Vector2(go.transform.position.x, go.transform.position.y) + box.offset;
                    if (box.enabled
                        && center.x - box.size.x / 2f < Mathf.Max(pointA.x, pointB.x) && center.x + box.size.x / 2f > Mathf.Min(pointA.x, pointB.x)
                        && center.y - box.size.y / 2f < Mathf.Max(pointA.y, pointB.y) && center.y + box.size.y / 2f > Mathf.Min(pointA.y, pointB.y))
                        hits.Add(box);
                }
            }
            return hits.ToArray();
        }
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
