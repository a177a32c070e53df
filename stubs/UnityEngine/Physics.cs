// Stand-in for Unity's physics and navigation (UnityEngine), kept plain: a non-kinematic Rigidbody's
// velocity moves it each fixed step (no gravity, drag slows it); overlapping box colliders (world-space boxes,
// rotation ignored) raise the trigger and collision messages; Raycast hits box colliders; a
// NavMeshAgent heads straight for its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float drag;

        /// <summary>
        /// Unlike Unity, where the default force mode adds force * dt / mass at the next physics
        /// step, this stub has no mass and adds force * fixedDeltaTime to velocity at once, turned
        /// from local to world axes.
        /// </summary>
        public void AddRelativeForce(Vector3 force) { velocity += transform.TransformDirection(force) * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        bool enabledState = true;
        public bool enabled { get { return enabledState; } set { enabledState = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active()
        {
            return Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                if (!rb.isKinematic)
                {
                    // Drag slows a body as the engine does: by drag * dt of its speed each step.
                    if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                    rb.transform.position += rb.velocity * dt;
                }
            List<Collider> all = Active();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] boxes = all.Select(c => c.WorldBounds()).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((bodies[i] != null || bodies[j] != null) && !ReferenceEquals(bodies[i], bodies[j]) && boxes[i].Intersects(boxes[j]))
                        now.Add((all[i], all[j]));
            foreach ((Collider, Collider) p in now) Notify(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach ((Collider, Collider) p in touching.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2) Notify(p, "Exit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Tell(p.a, p.b, trigger, phase);
            Tell(p.b, p.a, trigger, phase);
        }

        static void Tell(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? (object)other : new Collision { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Host.Send(self.gameObject, message, arg, true);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Host.Send(rb.gameObject, message, arg, true);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Active())
            {
                Bounds b = c.WorldBounds();
                // Because near starts at 0, a ray whose origin lies inside a box hits it at
                // distance 0, whereas Unity's Raycast does not detect colliders that contain the
                // origin.
                float near = 0, far = best;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(v) < 1e-8f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near <= best && (hitInfo.collider == null || near < best))
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class NavMesh
    {
        public static float avoidancePredictionTime = 2;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public Vector3 desiredVelocity
        {
            get { return remainingDistance < 1e-3f ? Vector3.zero : (destination - transform.position).normalized * speed; }
        }
        public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }

        // A body's velocity moves it where it has one; the agent moves the others itself.
        internal static void StepAll(IEnumerable<GameObject> objects)
        {
            foreach (NavMeshAgent a in objects.SelectMany(g => g.GetComponents<NavMeshAgent>()).Where(a => a.isActiveAndEnabled).ToList())
            {
                Rigidbody rb = a.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic)
                    a.transform.position = Vector3.MoveTowards(a.transform.position, a.destination, a.speed * Time.deltaTime);
            }
        }
    }
}
