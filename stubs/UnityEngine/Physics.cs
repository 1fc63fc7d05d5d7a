// Stand-in for the Unity engine: plain physics. Bodies move by their velocity, turned by their front wheels' steer
// angle; the wheels' motor torque pushes a body along that heading, and nothing slows it (no drag, no braking);
// box colliders send contact messages when they begin to overlap; no other forces and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        public float mass = 1;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody Body()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>The world box that holds this one, turned with its transform.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Quaternion r = transform.rotation;
            Vector3 c = transform.position + r * center;
            Vector3 e = new Vector3(0, 0, 0);
            foreach (Vector3 axis in new[] { new Vector3(size.x / 2, 0, 0), new Vector3(0, size.y / 2, 0), new Vector3(0, 0, size.z / 2) })
            {
                Vector3 a = r * axis;
                e = e + new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            return (c - e, c + e);
        }
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, radius, forceAppPointDistance, suspensionDistance;
        public JointSpring suspensionSpring;

        /// <summary>This wheel's share of its body's mass.</summary>
        public float sprungMass
        {
            get
            {
                Rigidbody rb = Body();
                // An even split among the body's wheels; Unity weighs each wheel's share by where
                // it sits relative to the centre of mass.
                return rb == null ? 0 : rb.mass / rb.GetComponentsInChildren<WheelCollider>().Length;
            }
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            Rigidbody rb = Body();
            // The pose has the steer angle but neither wheel spin nor suspension travel, both of
            // which Unity adds.
            quat = (rb == null ? transform.rotation : rb.transform.rotation) * Quaternion.Euler(0, steerAngle, 0);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair);
            else ignored.Remove(pair);
        }

        /// <summary>The nearest box collider that the segment enters.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            Vector3 d = end - start;
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                // A turned box is tested as the axis-aligned box around it, so the segment can hit
                // outside its corners where Unity would not.
                var (min, max) = box.Bounds();
                float enter = 0, exit = 1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (d[i] == 0)
                    {
                        if (start[i] < min[i] || start[i] > max[i]) enter = 2;
                        continue;
                    }
                    float t1 = (min[i] - start[i]) / d[i], t2 = (max[i] - start[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter > 0 && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = box.transform;
                }
            }
            return nearest != float.MaxValue;
        }

        /// <summary>One fixed step: move the bodies, then send the contacts that begin.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Active<Rigidbody>())
            {
                WheelCollider[] wheels = rb.GetComponentsInChildren<WheelCollider>();
                WheelCollider front = wheels.FirstOrDefault(w => w.transform.localPosition.z > 0);
                if (front != null)
                {
                    Vector3 heading = rb.transform.rotation * Vector3.forward;
                    Vector3 turned = rb.transform.rotation * Quaternion.Euler(0, front.steerAngle, 0) * Vector3.forward;
                    float speed = (Vector3.Dot(rb.velocity, heading) < 0 ? -1 : 1) * rb.velocity.magnitude;
                    rb.velocity = turned * (speed + wheels.Sum(w => w.motorTorque / w.radius) / rb.mass * dt);
                }
                rb.transform.position = rb.transform.position + rb.velocity * dt;
            }

            BoxCollider[] boxes = Engine.Active<BoxCollider>().ToArray();
            var bounds = boxes.Select(b => b.Bounds()).ToArray();
            var bodies = boxes.Select(b => b.Body()).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j]) continue;
                    if (ignored.Contains((Math.Min(boxes[i].gameObject.layer, boxes[j].gameObject.layer), Math.Max(boxes[i].gameObject.layer, boxes[j].gameObject.layer)))) continue;
                    var (a, b) = (bounds[i], bounds[j]);
                    // As in Linecast, contacts are tested on the enclosing axis-aligned boxes, not
                    // on the turned boxes that Unity uses.
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
                        now.Add((boxes[i], boxes[j]));
                }
            HashSet<(BoxCollider, BoxCollider)> before = touching;
            touching = now;
            // Only Enter messages go out: a pair that stops touching just drops from the set, with
            // no Stay or Exit message as in Unity.
            foreach (var (a, b) in now)
            {
                if (before.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendMessage(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.SendMessage(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Engine.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
        }
    }
}
