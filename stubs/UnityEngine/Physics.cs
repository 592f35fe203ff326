// Stand-in for the Unity engine's physics, which can't be had outside the engine: plain
// axis-aligned colliders, trigger and collision messages when pairs start or stop touching,
// rigidbody velocity and CharacterController moves. No gravity, no pushing apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A shape that touches others.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world box of the shape.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Where the ray first enters this collider's box, within maxDistance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 min = bounds.min, max = bounds.max;
            float near = 0f, far = maxDistance;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { min.x, min.y, min.z };
            float[] high = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < low[i] || origin[i] > high[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (low[i] - origin[i]) / direction[i];
                float t2 = (high[i] - origin[i]) / direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            hitInfo.collider = this;
            hitInfo.distance = near;
            hitInfo.point = ray.GetPoint(near);
            return true;
        }
    }

    /// <summary>A box with a centre and size in the object's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)));
            }
        }
    }

    /// <summary>A ball with a centre and radius in the object's space.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); }
        }
    }

    /// <summary>An upright capsule moved by Move.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
        }

        /// <summary>Moves the object by the motion.</summary>
        public void Move(Vector3 motion)
        {
            if (enabled)
            {
                transform.position += motion;
            }
        }
    }

    public enum ForceMode
    {
        Force
    }

    /// <summary>A body of unit mass whose velocity moves its object each physics step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;

        /// <summary>A force acting for one physics step changes the velocity by force times the step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    /// <summary>What a collision message tells.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>The physics step the frame loop runs after FixedUpdate.</summary>
    public static class Physics
    {
        private static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Forget()
        {
            touching.RemoveWhere(p => p.Key.destroyed || p.Value.destroyed);
        }

        internal static void Step(float dt)
        {
            foreach (var body in Engine.FindComponents(typeof(Rigidbody)).Cast<Rigidbody>().ToList())
            {
                body.transform.position += body.velocity * dt;
            }
            var colliders = Engine.FindComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.root != b.transform.root && a.bounds.Intersects(b.bounds))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            var live = new HashSet<Collider>(colliders);
            foreach (var pair in touching.Where(p => !now.Contains(p) && live.Contains(p.Key) && live.Contains(p.Value)).ToList())
            {
                if (pair.Key.isTrigger || pair.Value.isTrigger)
                {
                    pair.Key.gameObject.SendMessage("OnTriggerExit", pair.Value, SendMessageOptions.DontRequireReceiver);
                    pair.Value.gameObject.SendMessage("OnTriggerExit", pair.Key, SendMessageOptions.DontRequireReceiver);
                }
            }
            var started = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var pair in started)
            {
                Collider a = pair.Key, b = pair.Value;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
                else if (a.rigidbody != null || b.rigidbody != null)
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
