// Stand-in for Unity's 2D physics: bodies move by their velocity under gravity; overlapping colliders call OnTriggerEnter2D/Exit2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D
{
    Dynamic,
    Kinematic,
    Static
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1f;
    public float drag;
    public bool simulated = true;
    public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

    public Vector2 position
    {
        get { return transform.position; }
        set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public float rotation
    {
        get { return transform.eulerAngles.z; }
        set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
    }

    public void MoveRotation(float p_angle)
    {
        rotation = p_angle;
    }

}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 offset;

    public Rigidbody2D attachedRigidbody
    {
        get { return GetComponentInParent<Rigidbody2D>(); }
    }

    internal Vector2 Center
    {
        get { return transform.TransformPoint(offset); }
    }

    internal float Scale
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }
    }

    /// <summary>Half extents of the collider's box in world units.</summary>
    internal virtual Vector2 Extents
    {
        get { return Vector2.zero; }
    }

}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;

    internal float WorldRadius
    {
        get { return radius * Scale; }
    }

    internal override Vector2 Extents
    {
        get { return new Vector2(WorldRadius, WorldRadius); }
    }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = Vector2.one;

    internal override Vector2 Extents
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            return new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y)) / 2f;
        }
    }
}

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0f, -9.81f);
    static HashSet<(Collider2D, Collider2D)> s_overlaps = new HashSet<(Collider2D, Collider2D)>();

    internal static void Reset()
    {
        s_overlaps.Clear();
    }

    internal static void Simulate(float p_deltaTime)
    {
        if (p_deltaTime <= 0f)
        {
            return;
        }
        List<Collider2D> colliders = new List<Collider2D>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Component component in go.Components)
            {
                if (component is Rigidbody2D body && body.simulated && body.bodyType != RigidbodyType2D.Static)
                {
                    if (body.bodyType == RigidbodyType2D.Dynamic)
                    {
                        body.velocity += gravity * body.gravityScale * p_deltaTime;
                    }
                    body.transform.position += (Vector3)(body.velocity * p_deltaTime);
                }
                else if (component is Collider2D collider && collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
        }
        HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i];
                Collider2D b = colliders[j];
                if ((a.isTrigger || b.isTrigger) && Interacts(a, b) && Overlap(a, b))
                {
                    overlaps.Add((a, b));
                }
            }
        }
        foreach (var pair in overlaps.Where(p => !s_overlaps.Contains(p)).ToArray())
        {
            Send(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            Send(pair.Item2, pair.Item1, "OnTriggerEnter2D");
        }
        foreach (var pair in s_overlaps.Where(p => !overlaps.Contains(p)).ToArray())
        {
            if (!Object.IsNull(pair.Item1) && !Object.IsNull(pair.Item2))
            {
                Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
                Send(pair.Item2, pair.Item1, "OnTriggerExit2D");
            }
        }
        s_overlaps = overlaps;
    }

    static bool Interacts(Collider2D p_a, Collider2D p_b)
    {
        Rigidbody2D bodyA = p_a.attachedRigidbody;
        Rigidbody2D bodyB = p_b.attachedRigidbody;
        if (bodyA == null && bodyB == null)
        {
            return false;
        }
        if ((bodyA != null && !bodyA.simulated) || (bodyB != null && !bodyB.simulated))
        {
            return false;
        }
        return bodyA != bodyB;
    }

    static bool Overlap(Collider2D p_a, Collider2D p_b)
    {
        if (p_a is CircleCollider2D circleA && p_b is CircleCollider2D circleB)
        {
            return Vector2.Distance(circleA.Center, circleB.Center) < circleA.WorldRadius + circleB.WorldRadius;
        }
        if (p_a is CircleCollider2D circle)
        {
            return CircleBox(circle, p_b);
        }
        if (p_b is CircleCollider2D other)
        {
            return CircleBox(other, p_a);
        }
        Vector2 distance = p_a.Center - p_b.Center;
        Vector2 reach = p_a.Extents + p_b.Extents;
        return Mathf.Abs(distance.x) < reach.x && Mathf.Abs(distance.y) < reach.y;
    }

    static bool CircleBox(CircleCollider2D p_circle, Collider2D p_box)
    {
        Vector2 center = p_circle.Center;
        Vector2 boxCenter = p_box.Center;
        Vector2 extents = p_box.Extents;
        Vector2 closest = new Vector2(Mathf.Clamp(center.x, boxCenter.x - extents.x, boxCenter.x + extents.x),
            Mathf.Clamp(center.y, boxCenter.y - extents.y, boxCenter.y + extents.y));
        return Vector2.Distance(center, closest) < p_circle.WorldRadius;
    }

    static void Send(Collider2D p_self, Collider2D p_other, string p_method)
    {
        if (Object.IsNull(p_self) || Object.IsNull(p_other))
        {
            return;
        }
        List<GameObject> targets = new List<GameObject> { p_self.gameObject };
        Rigidbody2D body = p_self.attachedRigidbody;
        if (body != null && body.gameObject != p_self.gameObject)
        {
            targets.Add(body.gameObject);
        }
        foreach (GameObject target in targets)
        {
            foreach (Component component in target.Components)
            {
                Engine.SendTrigger(component, p_method, p_other);
            }
        }
    }
}
