// Stand-in for UnityEngine.Rigidbody (plain integration of velocity and spin; no gravity, no collision response)
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public Vector3 centerOfMass;
        [NonSerialized] Vector3 _velocity, _angularVelocity;

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
        public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // velocity change of a force over one fixed step
        Vector3 Delta(Vector3 f) { return f * (Time.fixedDeltaTime / mass); }
        public void AddForce(Vector3 force) { if (!isKinematic) _velocity += Delta(force); }
        public void AddRelativeForce(Vector3 force) { AddForce(rotation * force); }
        public void AddTorque(Vector3 torque) { if (!isKinematic) _angularVelocity += Delta(torque); }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(rotation * torque); }

        // the physics step: every body on an active object moves and turns, its transform follows
        internal static void StepAll(float dt)
        {
            foreach (Rigidbody rb in FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic) rb.Step(dt);
        }
        void Step(float dt)
        {
            _velocity *= Mathf.Clamp01(1f - drag * dt);
            _angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            Transform t = transform;
            if (_velocity != Vector3.zero) t.position += _velocity * dt;
            float w = _angularVelocity.magnitude;
            if (w > 1e-6f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, _angularVelocity) * t.rotation;
        }
    }
}
