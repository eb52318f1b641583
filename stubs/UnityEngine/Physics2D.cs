// Stand-in for Unity's 2D physics (Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D,
// Collision2D, Physics2D.OverlapAreaAll) so the game's scripts run without Unity. Not the real
// UnityEngine: nothing is simulated. A collider's bounds are its object's position with the
// collider's size; collisions are delivered by the host (EngineHost.Drag).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2 Size { get; }

        public Bounds bounds => new Bounds(transform.position, new Vector3(Size.x, Size.y, 0));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public float drag;
        public float angularDrag = 0.05f;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }

        /// <summary>The other object of the contact.</summary>
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        /// <summary>The enabled colliders on active objects whose bounds meet the area between
        /// the two corners.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            float minX = Math.Min(pointA.x, pointB.x), maxX = Math.Max(pointA.x, pointB.x);
            float minY = Math.Min(pointA.y, pointB.y), maxY = Math.Max(pointA.y, pointB.y);
            var found = new List<Collider2D>();
            foreach (var root in Engine.roots.ToArray()) Collect(root, found);
            return found.Where(c =>
            {
                var b = c.bounds;
                return b.min.x <= maxX && b.max.x >= minX && b.min.y <= maxY && b.max.y >= minY;
            }).ToArray();
        }

        static void Collect(GameObject g, List<Collider2D> found)
        {
            if (!g.activeSelf || g.destroyed) return;
            foreach (var c in g.components)
                if (c is Collider2D col && col.enabled && !col.destroyed) found.Add(col);
            foreach (var ch in g.transform.children) Collect(ch.go, found);
        }
    }
}
