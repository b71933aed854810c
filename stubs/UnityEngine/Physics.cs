// Stand-in for Unity's physics (Collider, BoxCollider, CharacterController, Physics, RaycastHit, CollisionFlags):
// plain axis-aligned boxes in x and y, no rotation, no rigidbodies. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract void GetBounds(out Vector2 min, out Vector2 max);

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Sized by size, moved by center, both scaled by the object's lossyScale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void GetBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 middle = transform.position + Vector3.Scale(scale, center);
            Vector2 half = new Vector2(Mathf.Abs(scale.x * size.x), Mathf.Abs(scale.y * size.y)) / 2;
            min = middle - half;
            max = middle + half;
        }
    }

    /// <summary>
    /// A box radius wide on each side and height high around center.
    /// </summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;

        internal override void GetBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 middle = transform.position + Vector3.Scale(scale, center);
            Vector2 half = new Vector2(Mathf.Abs(scale.x) * radius, Mathf.Abs(scale.y) * height / 2);
            min = middle - half;
            max = middle + half;
        }

        /// <summary>
        /// Moves along y, then x, and stops at the face of every solid box that it did not already overlap.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            List<Collider> colliders = Physics.Colliders();
            Vector3 position = transform.position;
            position.y += Sweep(colliders, 1, motion.y, CollisionFlags.Below, CollisionFlags.Above, ref flags);
            transform.position = position;
            position.x += Sweep(colliders, 0, motion.x, CollisionFlags.Sides, CollisionFlags.Sides, ref flags);
            transform.position = position;
            return flags;
        }

        private float Sweep(List<Collider> colliders, int axis, float delta, CollisionFlags back, CollisionFlags ahead, ref CollisionFlags flags)
        {
            if (delta == 0)
                return 0;
            Vector2 min, max, otherMin, otherMax;
            GetBounds(out min, out max);
            int across = 1 - axis;
            foreach (Collider other in colliders)
            {
                if (!(other is BoxCollider) || other.isTrigger || other == this || Physics.Ignored(this, other))
                    continue;
                other.GetBounds(out otherMin, out otherMax);
                if (!Physics.Overlap(min, max, otherMin, otherMax, across) || Physics.Overlap(min, max, otherMin, otherMax, axis))
                    continue;
                float limit;
                if (delta < 0 && Get(min, axis) >= Get(otherMax, axis) - Physics.Epsilon)
                {
                    limit = Get(otherMax, axis) - Get(min, axis);
                    if (delta <= limit)
                    {
                        delta = limit;
                        flags |= back;
                    }
                }
                else if (delta > 0 && Get(max, axis) <= Get(otherMin, axis) + Physics.Epsilon)
                {
                    limit = Get(otherMin, axis) - Get(max, axis);
                    if (delta >= limit)
                    {
                        delta = limit;
                        flags |= ahead;
                    }
                }
            }
            return delta;
        }

        private static float Get(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }
    }

    public static class Physics
    {
        internal const float Epsilon = 0.0001f;

        private static bool[,] ignoredLayers = new bool[32, 32];
        private static HashSet<Tuple<Collider, Collider>> ignoredPairs = new HashSet<Tuple<Collider, Collider>>();
        private static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredPairs.Add(Tuple.Create(collider1, collider2));
                ignoredPairs.Add(Tuple.Create(collider2, collider1));
            }
            else
            {
                ignoredPairs.Remove(Tuple.Create(collider1, collider2));
                ignoredPairs.Remove(Tuple.Create(collider2, collider1));
            }
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            return ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains(Tuple.Create(a, b));
        }

        internal static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled)
                    colliders.Add(collider);
            }
            return colliders;
        }

        /// <summary>
        /// Faces that only touch don't overlap. Axis 0 is x, 1 is y, 2 both.
        /// </summary>
        internal static bool Overlap(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax, int axis)
        {
            bool x = aMin.x < bMax.x - Epsilon && aMax.x > bMin.x + Epsilon;
            bool y = aMin.y < bMax.y - Epsilon && aMax.y > bMin.y + Epsilon;
            return axis == 0 ? x : (axis == 1 ? y : x && y);
        }

        /// <summary>
        /// Only non-trigger colliders on the mask's layers are hit; a ray that starts on a face hits it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            Vector2 min, max;
            foreach (Collider collider in Colliders())
            {
                // Triggers are always skipped here. Unity's raycasts hit triggers by default
                // unless Physics.queriesHitTriggers is off or the query says otherwise.
                if (collider.isTrigger || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                collider.GetBounds(out min, out max);
                float enter = 0;
                float exit = float.MaxValue;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit))
                    continue;
                if (enter <= exit && enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return nearest != float.MaxValue;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0)
                return origin >= min - Epsilon && origin <= max + Epsilon;
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return Mathf.Min(t1, t2) >= -Epsilon;
        }

        /// <summary>
        /// Each new overlap of a trigger with another object's collider that is no trigger, on a layer it doesn't
        /// ignore, sends OnTriggerEnter to both objects, each with the other collider; an overlap that ends sends
        /// OnTriggerExit. Two triggers send each other nothing.
        /// </summary>
        internal static void CheckTriggers()
        {
            // No Rigidbody is needed for trigger messages here. Unity sends them only when one
            // collider of the pair has a Rigidbody or is a CharacterController, and under that
            // rule two triggers do meet.
            List<Collider> colliders = Colliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            Vector2 aMin, aMax, bMin, bMax;
            foreach (Collider a in colliders)
            {
                a.GetBounds(out aMin, out aMax);
                foreach (Collider b in colliders)
                {
                    if (a.isTrigger == b.isTrigger || a.gameObject == b.gameObject || ignoredLayers[a.gameObject.layer, b.gameObject.layer])
                        continue;
                    b.GetBounds(out bMin, out bMax);
                    if (Overlap(aMin, aMax, bMin, bMax, 2))
                        now.Add(Tuple.Create(a, b));
                }
            }
            foreach (Tuple<Collider, Collider> pair in now)
            {
                if (!touching.Contains(pair))
                    Send(pair.Item1, "OnTriggerEnter", pair.Item2);
            }
            foreach (Tuple<Collider, Collider> pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                    Send(pair.Item1, "OnTriggerExit", pair.Item2);
            }
            touching = now;
        }

        private static void Send(Collider receiver, string message, Collider other)
        {
            if (!receiver.gameObject.activeInHierarchy)
                return;
            foreach (Component component in receiver.gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                // Disabled scripts get nothing here, unlike Unity, which sends trigger messages to
                // disabled MonoBehaviours as well.
                if (behaviour != null && behaviour.enabled)
                    Engine.Call(behaviour, message, other);
            }
        }
    }
}
