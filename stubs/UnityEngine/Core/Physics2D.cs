// Stand-in for Unity's 2D physics: bodies move by their velocity under gravity; overlapping colliders call OnTriggerEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1f;
    public bool simulated = true;

    public void MoveRotation(float p_angle)
    {
        transform.rotation = Quaternion.Euler(0f, 0f, p_angle);
    }

}

public class Collider2D : Behaviour
{
    public bool isTrigger;

    public Rigidbody2D attachedRigidbody
    {
        get { return GetComponentInParent<Rigidbody2D>(); }
    }

    internal Vector2 Center
    {
        get { return transform.position; }
    }

    internal float Scale
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }
    }

}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;

    internal float WorldRadius
    {
        get { return radius * Scale; }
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
                if (component is Rigidbody2D body && body.simulated)
                {
                    body.velocity += gravity * body.gravityScale * p_deltaTime;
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
        // Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
        // Colliders that are not triggers neither collide nor send OnCollisionEnter2D here.
        foreach (var pair in overlaps.Where(p => !s_overlaps.Contains(p)).ToArray())
        {
            Send(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            Send(pair.Item2, pair.Item1, "OnTriggerEnter2D");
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
        // Any pair that is not two circles never overlaps here, while Unity tests every collider
        // shape.
        return false;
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
