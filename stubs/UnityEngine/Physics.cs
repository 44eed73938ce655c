// Stand-in for Unity's physics: collider boxes, rigidbodies, ray/line casts, trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            var own = new[] { "PlayerCar", "NoCrash", "Wheel", "Ground", "Retract", "CarIn", "CarOut", "Noindent", "3D-AD" };
            for (int i = 0; i < own.Length; i++) names[8 + i] = own[i];
        }
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Bounds Local { get { return new Bounds(Vector3.zero, Vector3.one); } }
        // The world box holding the local box's eight corners.
        internal Bounds WorldBox()
        {
            var l = Local; var t = transform;
            var b = new Bounds(t.TransformPoint(l.min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? l.min.x : l.max.x, (i & 2) == 0 ? l.min.y : l.max.y, (i & 4) == 0 ? l.min.z : l.max.z)));
            return b;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds Local { get { return new Bounds(center, size); } }
    }

    /// <summary>Moves its object by velocity and angularVelocity each physics step unless kinematic (no gravity or contact solving).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        Vector3 pending;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            float dt = Time.fixedDeltaTime;
            pending += mode == ForceMode.Force ? f * (dt / mass) : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / mass : f;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
        internal void Integrate(float dt)
        {
            var dv = pending; pending = Vector3.zero;
            if (isKinematic) return;
            velocity += dv;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * Mathf.Rad2Deg * dt, angularVelocity / w) * transform.rotation;
        }
    }

    public struct JointLimits { public float min, max, bounciness, contactDistance; }
    /// <summary>State only: the limits and connection are kept, no constraint is solved.</summary>
    public class HingeJoint : Component
    {
        public JointLimits limits;
        public Vector3 connectedAnchor;
        public Rigidbody connectedBody;
    }

    /// <summary>
    /// Each contact carries only the two colliders. It has no point or normal, unlike Unity's
    /// ContactPoint, which gives the contact's position and surface normal.
    /// </summary>
    public struct ContactPoint { public Collider thisCollider, otherCollider; }
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { var b = rigidbody; return b ? b.gameObject : collider.gameObject; } }
    }

    /// <summary>
    /// Only the point, distance and collider are filled in. Unity's RaycastHit also gives the
    /// surface normal, among other values.
    /// </summary>
    public struct RaycastHit { public Vector3 point; public float distance; public Collider collider; }

    public static class Physics
    {
        /// <summary>
        /// Step never reads this value; it is only stored and restored on reset. Unity accelerates
        /// every non-kinematic body that uses gravity.
        /// </summary>
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        [ModuleInitializer]
        internal static void Hook()
        {
            Engine.FixedStep += Step;
            Engine.OnReset += () => { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); };
        }

        static List<Collider> Live() { return Engine.FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToList(); }

        // Integrates the bodies, then compares the boxes of pairs where at least one side has a body
        // (a static pair never reports, nor do two colliders of one body).
        static void Step()
        {
            foreach (Rigidbody rb in Engine.FindObjects(typeof(Rigidbody))) rb.Integrate(Time.fixedDeltaTime);
            var cols = Live();
            // Contacts are judged on each collider's axis-aligned world box, so a rotated box
            // reaches as far as its enclosing box. Unity tests the collider's own oriented shape.
            var boxes = cols.Select(c => c.WorldBox()).ToList();
            var bodies = cols.Select(c => c.attachedRigidbody).ToList();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(boxes[i], boxes[j]))
                        now[(cols[i], cols[j])] = cols[i].isTrigger || cols[j].isTrigger;
            var before = touching; touching = now;
            foreach (var p in now) Send(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
            foreach (var p in before) if (!now.ContainsKey(p.Key)) Send(p.Key, p.Value, "Exit");
        }

        // Boxes that only touch on a face (within 1 mm) do not overlap: a car standing on the ground does not hit it.
        static bool Overlap(Bounds a, Bounds b)
        {
            for (int k = 0; k < 3; k++) if (a.min[k] >= b.max[k] - 1e-3f || b.min[k] >= a.max[k] - 1e-3f) return false;
            return true;
        }

        static void Send((Collider a, Collider b) pair, bool trigger, string phase)
        {
            Deliver(pair.a, pair.b, trigger, phase);
            Deliver(pair.b, pair.a, trigger, phase);
        }

        // To the collider's object and, as Unity does, to its body's object when that is another one.
        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? (object)other : new Collision { collider = other, contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } } };
            self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) body.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hit); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            var d = end - start;
            return Cast(start, d.normalized, d.magnitude, layerMask, out hit);
        }

        // Nearest entry into a collider box on the layers in the mask; a box holding the origin is not hit.
        static bool Cast(Vector3 o, Vector3 dir, float max, int mask, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Live())
            {
                if ((mask & (1 << c.gameObject.layer)) == 0) continue;
                // The ray is tested against the same axis-aligned world box, not the rotated shape
                // that Unity would test.
                var b = c.WorldBox();
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                for (int k = 0; k < 3; k++)
                {
                    float lo = b.min[k] - o[k], hi = b.max[k] - o[k];
                    if (Math.Abs(dir[k]) < 1e-9f) { if (lo > 0 || hi < 0) { tmin = float.PositiveInfinity; tmax = float.NegativeInfinity; break; } continue; }
                    float t1 = lo / dir[k], t2 = hi / dir[k];
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                if (tmin > 0 && tmin <= tmax && tmin <= max && tmin < hit.distance)
                    hit = new RaycastHit { point = o + dir * tmin, distance = tmin, collider = c };
            }
            return hit.collider != null;
        }
    }
}
