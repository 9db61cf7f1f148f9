// Part of the stand-in for the Unity engine: colliders, CharacterController (Move really moves), Rigidbody and Physics (no ray
// hits, there is no physics world; trigger messages from the colliders' bounds), and NavMesh. NavMesh treats the whole world
// as one open walkable plane: every position is on it, nothing blocks a ray, a path is the straight line, and a NavMeshAgent
// walks that line at its speed each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            var b = bounds; Vector3 lo = b.min, hi = b.max;
            return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public sealed class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public bool isGrounded { get; private set; }
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(radius * 2f, height, radius * 2f);

        // No obstacles: the whole motion is applied; a motion that does not rise counts as resting on the ground.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = motion.y <= 0f;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class Collider2D : Behaviour { }
    public sealed class PolygonCollider2D : Collider2D { }
    public class Collision { }
    public class ControllerColliderHit { }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        /// <summary>
        /// Only ForceMode.Impulse changes velocity here, by force divided by mass; Force,
        /// Acceleration and VelocityChange are ignored, unlike Unity, which applies all four.
        /// Example: an impulse of (0, 10, 0) on mass 2 adds (0, 5, 0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic && mode == ForceMode.Impulse) velocity += force / mass; }
        /// <summary>
        /// The position is ignored, so no spin results, unlike Unity, where a force applied away
        /// from the centre of mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);
    }

    public static class Physics
    {
        /// <summary>
        /// Both overloads always report no hit with a default RaycastHit, unlike Unity, which tests
        /// the ray against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => new RaycastHit[0];
        /// <summary>
        /// Does nothing, unlike Unity, which makes the two colliders ignore each other.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Called by the frame loop once a frame, after the moves of Update. As the engine does: two enabled colliders on
        // active objects, one a trigger and one with a Rigidbody or a CharacterController, get OnTriggerEnter on both
        // objects' scripts when their bounds come to overlap and OnTriggerExit when they part.
        internal static void StepTriggers()
        {
            Collider.all.RemoveAll(c => c.isDestroyed);
            // Each collider's bounds and body are worked out once a frame, not once a pair.
            var live = Collider.all.Where(c => c.enabled && c.owner != null && c.owner.activeInHierarchy)
                .Select(c => (collider: c, box: c.bounds, body: Body(c))).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, b) = (live[i], live[j]);
                    // Pairs are tested by their axis-aligned bounds, not by the colliders' true
                    // shapes as in Unity, so the corners of a rotated box or a capsule can give an
                    // overlap that Unity would not report.
                    if ((a.collider.isTrigger || b.collider.isTrigger) && a.collider.owner != b.collider.owner && (a.body || b.body) && Overlap(a.box, b.box))
                        now.Add((a.collider, b.collider));
                }
            var present = new HashSet<Collider>(live.Select(l => l.collider));
            // Only enter and exit are sent; OnTriggerStay, which Unity sends each physics step
            // while a pair overlaps, is never sent.
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Message(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p) && present.Contains(p.Item1) && present.Contains(p.Item2)).ToList()) Message(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Clear() => touching.Clear();

        static bool Body(Collider c) => c is CharacterController || c.owner.GetComponent<Rigidbody>() != null;

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        static void Message((Collider, Collider) pair, string name)
        {
            foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
                foreach (var mb in self.owner.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.isDestroyed) mb.Send(name, other, typeof(Collider));
        }
    }

    public struct NavMeshHit { public Vector3 position { get; set; } }

    public sealed class NavMeshPath { internal Vector3[] corners = new Vector3[0]; internal NavMeshPathStatus status = NavMeshPathStatus.PathInvalid; }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition };
            return false;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> moving = new List<NavMeshAgent>();
        Vector3? destination;
        bool stopped;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int walkableMask { get; set; } = -1;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public Vector3 pathEndPosition => destination ?? transform.position;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.corners.Length == 0) return false;
            return SetDestination(path.corners[path.corners.Length - 1]);
        }
        public bool SetDestination(Vector3 target)
        {
            destination = target; stopped = false;
            if (!moving.Contains(this)) moving.Add(this);
            return true;
        }
        public bool FindClosestEdge(out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position }; return false; }
        public void Stop(bool stopUpdates) => stopped = true;
        public void ResetPath() { destination = null; moving.Remove(this); }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; destination = null; return true; }

        // Called by the frame loop after Update.
        internal static void StepAll(float dt)
        {
            foreach (var a in moving.ToArray())
            {
                if (!Alive(a) || !a.destination.HasValue) { moving.Remove(a); continue; }
                if (a.stopped || !a.enabled || !a.owner.activeInHierarchy || !a.updatePosition) continue;
                Vector3 pos = a.transform.position, to = a.destination.Value, d = to - pos;
                // Full speed is reached at once and the agent turns to face its direction of
                // travel in one step, because acceleration and angularSpeed are never read, unlike
                // Unity, which ramps speed up and turns at angularSpeed.
                float step = a.speed * dt;
                if (d.magnitude <= step) { a.transform.position = to; a.destination = null; moving.Remove(a); continue; }
                a.transform.position = pos + d.normalized * step;
                if (a.updateRotation && new Vector3(d.x, 0f, d.z).sqrMagnitude > 1e-8f) a.transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.z));
            }
        }
        internal static void Clear() => moving.Clear();
    }
}
