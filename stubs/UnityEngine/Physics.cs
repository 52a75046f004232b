// Stands in for the Unity engine's 2D physics: bodies move by their velocity unless frozen,
// colliders are boxes (a circle by its square), and new or ended overlaps send the trigger and
// collision messages. Nothing blocks or bounces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public RigidbodyConstraints2D constraints;

    public Vector2 position {
        get => transform.position;
        set => transform.position = new Vector3(value.x, value.y, transform.position.z);
    }
}

public abstract class Collider2D : Behaviour
{
    public bool isTrigger;

    internal abstract Vector2 extents { get; }
    internal Vector2 min => (Vector2)transform.position - extents;
    internal Vector2 max => (Vector2)transform.position + extents;

    internal bool Overlaps(Vector2 otherMin, Vector2 otherMax) =>
        min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 extents => size / 2;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override Vector2 extents => new Vector2(radius, radius);
}

public class Collision2D
{
    public GameObject gameObject;
    public Vector2 relativeVelocity;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public float distance;
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    static List<Collider2D> colliders() => Engine.all<Collider2D>().Where(c => c.enabled).ToList();

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new RaycastHit2D();
        Vector2 dir = direction.normalized;
        foreach (Collider2D c in colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
            float near = 0, far = distance;
            if (slab(origin.x, dir.x, c.min.x, c.max.x, ref near, ref far)
                && slab(origin.y, dir.y, c.min.y, c.max.y, ref near, ref far)
                && (hit.collider is null || near < hit.distance)) {
                hit = new RaycastHit2D { collider = c, distance = near };
            }
        }
        return hit;
    }

    // Narrows [near, far] to where the ray is between lo and hi on one axis.
    static bool slab(float origin, float dir, float lo, float hi, ref float near, ref float far)
    {
        if (Mathf.Abs(dir) < 0.000001f) {
            return origin > lo && origin < hi;
        }
        float t1 = (lo - origin) / dir, t2 = (hi - origin) / dir;
        near = System.Math.Max(near, System.Math.Min(t1, t2));
        far = System.Math.Min(far, System.Math.Max(t1, t2));
        return near <= far;
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
        colliders().Where(c => c.Overlaps(point - new Vector2(radius, radius), point + new Vector2(radius, radius))).ToArray();

    public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
        colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(point, point));

    internal static void Simulate()
    {
        foreach (Rigidbody2D body in Engine.all<Rigidbody2D>()) {
            if (body.constraints != RigidbodyConstraints2D.FreezeAll) {
                body.position += body.velocity * Time.deltaTime;
            }
        }

        List<Collider2D> all = colliders();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < all.Count; i++) {
            for (int j = i + 1; j < all.Count; j++) {
                if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j].min, all[j].max)) {
                    now.Add((all[i], all[j]));
                }
            }
        }
        foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList()) {
            if (a.isTrigger || b.isTrigger) {
                send(a, "OnTriggerEnter2D", b);
                send(b, "OnTriggerEnter2D", a);
            } else {
                Vector2 relative = velocity(a) - velocity(b);
                send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, relativeVelocity = relative });
                send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, relativeVelocity = relative });
            }
        }
        // Pairs that moved apart; one switched off or destroyed just leaves.
        foreach ((Collider2D a, Collider2D b) in touching.Except(now).Where(p => all.Contains(p.Item1) && all.Contains(p.Item2)).ToList()) {
            if (a.isTrigger || b.isTrigger) {
                send(a, "OnTriggerExit2D", b);
                send(b, "OnTriggerExit2D", a);
            }
        }
        touching = now;
    }

    static Vector2 velocity(Collider2D c) => c.GetComponent<Rigidbody2D>()?.velocity ?? Vector2.zero;

    static void send(Collider2D to, string message, object argument)
    {
        foreach (MonoBehaviour script in to.GetComponents<MonoBehaviour>()) {
            if (script.alive && to.gameObject.activeInHierarchy) {
                script.Send(message, argument);
            }
        }
    }
}
