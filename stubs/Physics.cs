// Stand-in for the Unity engine's physics and navigation (UnityEngine.Collider and its kinds, CharacterController,
// Rigidbody, Physics, RaycastHit, LayerMask, NavMeshAgent, NavMeshPath): colliders are world-space boxes, casts are
// plain ray-box tests, triggers are box overlaps checked each frame, and agents walk straight lines that
// solid obstacles and other agents stop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Only Default and Ignore Raycast are known here and any other name gives -1, unlike
        /// Unity, where other built-in layers such as Water (4) and user-defined layer names also
        /// resolve.
        /// </summary>
        public static int NameToLayer(string name) => name == "Default" ? 0 : name == "Ignore Raycast" ? 2 : -1;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 HalfSize => Vector3.one * 0.5f;

        /// The world-space box around this collider.
        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 h = HalfSize;
            min = Vector3.one * float.MaxValue;
            max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is treated as its enclosing box, so casts and overlaps near the box's corners
        /// hit it, unlike Unity, which tests the true sphere.
        /// </summary>
        internal override Vector3 HalfSize => Vector3.one * radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 HalfSize
        {
            get
            {
                // A capsule is likewise its enclosing box, so the space around its rounded ends
                // counts as solid, unlike Unity, which uses the capsule's real shape.
                float along = Math.Max(height * 0.5f, radius);
                return new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            }
        }

        /// Round about its axis: a standing capsule keeps its box as its body turns.
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            if (direction != 1) { base.Bounds(out min, out max); return; }
            Vector3 c = transform.TransformPoint(center);
            min = c - HalfSize;
            max = c + HalfSize;
        }
    }

    /// The capsule a character walks with.
    public class CharacterController : CapsuleCollider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool detectCollisions = true;
        public bool freezeRotation;
        /// <summary>
        /// No force is applied here, unlike Unity, which pushes a non-kinematic body and can turn
        /// it about the given point.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static Dictionary<(int, int), Tuple<Collider, Collider>> contacts = new Dictionary<(int, int), Tuple<Collider, Collider>>();

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;
        internal static List<Collider> Colliders() => Engine.All<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) =>
            Cast(Colliders(), ray.origin, ray.direction, distance, layerMask, false, out hitInfo);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Cast(Colliders(), start, (end - start).normalized, Vector3.Distance(start, end), layerMask, false, out hitInfo);

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(nearest, position) <= radius;
            }).ToArray();
        }

        /// The nearest box that the ray enters within distance; a box that holds the start is passed by.
        internal static bool Cast(List<Collider> colliders, Vector3 origin, Vector3 dir, float distance, int layerMask, bool solidOnly, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float best = distance;
            foreach (Collider c in colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (solidOnly && c.isTrigger)) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Inside(origin, min, max)) continue;
                float enter = 0f, exit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float o = a == 0 ? origin.x : a == 1 ? origin.y : origin.z;
                    float d = a == 0 ? dir.x : a == 1 ? dir.y : dir.z;
                    float lo = a == 0 ? min.x : a == 1 ? min.y : min.z;
                    float hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > enter) { enter = t1; axis = a; }
                    exit = Math.Min(exit, t2);
                    miss = enter > exit;
                }
                if (miss || enter > best || axis < 0) continue;
                best = enter;
                Vector3 normal = Vector3.zero;
                float sign = -Math.Sign(axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z);
                if (axis == 0) normal.x = sign; else if (axis == 1) normal.y = sign; else normal.z = sign;
                hit = new RaycastHit { collider = c, distance = enter, point = origin + dir * enter, normal = normal };
            }
            return hit.collider != null;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
            aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;

        internal static void ResetContacts() => contacts.Clear();

        /// Sends OnTriggerEnter and OnTriggerExit to the scripts of both objects of each trigger pair.
        internal static void CheckTriggers()
        {
            List<Collider> all = Colliders();
            var boxes = all.Select(c => { c.Bounds(out Vector3 min, out Vector3 max); return Tuple.Create(min, max); }).ToList();
            var now = new Dictionary<(int, int), Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!all[i].isTrigger && !all[j].isTrigger || all[i].gameObject == all[j].gameObject) continue;
                    if (Overlap(boxes[i].Item1, boxes[i].Item2, boxes[j].Item1, boxes[j].Item2))
                        now[(Math.Min(all[i].id, all[j].id), Math.Max(all[i].id, all[j].id))] = Tuple.Create(all[i], all[j]);
                }
            foreach (var p in now.Where(p => !contacts.ContainsKey(p.Key)).ToList()) Tell(p.Value, "OnTriggerEnter");
            foreach (var p in contacts.Where(p => !now.ContainsKey(p.Key)).ToList()) Tell(p.Value, "OnTriggerExit");
            contacts = now;
        }

        static void Tell(Tuple<Collider, Collider> p, string message)
        {
            if (Live(p.Item1) && Live(p.Item2)) Engine.SendToObject(p.Item1.gameObject, message, p.Item2);
            if (Live(p.Item1) && Live(p.Item2)) Engine.SendToObject(p.Item2.gameObject, message, p.Item1);
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public int avoidancePriority = 50;
        public bool updatePosition = true;
        [field: NonSerialized] public Vector3 destination { get; private set; }
        [NonSerialized] bool path, stopped;

        public bool hasPath => path;
        /// <summary>
        /// A path is never pending here because the destination is taken at once, unlike Unity,
        /// where a path request can take frames and pathPending stays true until it is done.
        /// </summary>
        public bool pathPending => false;
        public float remainingDistance
        {
            get
            {
                if (!path) return 0f;
                Vector3 d = destination - transform.position;
                d.y = 0f;
                return d.magnitude;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            path = true;
            stopped = false;
            // Any target is accepted and the agent then walks straight at it, unlike Unity, which
            // plans over the navigation mesh and returns false when the request fails.
            return true;
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath navPath)
        {
            // The path is always the straight segment from the agent to the target, with no
            // navigation-mesh search, and success is always reported, unlike Unity, which can
            // return false or a path with more corners.
            navPath.corners = new[] { transform.position, targetPosition };
            return true;
        }
        public void ResetPath() => path = false;
        public void Stop() => stopped = true;

        /// One frame's walk straight toward the destination, in the horizontal plane, facing the way.
        internal void Move()
        {
            if (!enabled || !path || stopped || !updatePosition) return;
            Vector3 d = destination - transform.position;
            d.y = 0f;
            float dist = d.magnitude, step = speed * Time.deltaTime;
            if (dist < 1e-4f) return;
            Vector3 move = dist <= step ? d : d / dist * step;
            if (!Blocked(move)) transform.position += move;
            transform.rotation = Quaternion.LookRotation(d);
        }

        /// As the navigation mesh leaves static obstacles out and agents keep apart: whether the step takes this
        /// object's collider into a solid one of another object that it did not touch before. Colliders on the
        /// Ignore Raycast layer, on physics bodies, or whose top is within a step of the feet are passed by.
        bool Blocked(Vector3 move)
        {
            Collider own = GetComponent<Collider>();
            if (!own) return false;
            own.Bounds(out Vector3 min, out Vector3 max);
            float feet = transform.position.y;
            return Physics.Colliders().Any(c =>
            {
                if (c.gameObject == gameObject || c.isTrigger || c.gameObject.layer == 2 || c.GetComponent<Rigidbody>()) return false;
                c.Bounds(out Vector3 cMin, out Vector3 cMax);
                return cMax.y > feet + 0.4f && Physics.Overlap(min + move, max + move, cMin, cMax) && !Physics.Overlap(min, max, cMin, cMax);
            });
        }
    }
}
