// Stand-in for Edy's Vehicle Physics, written for this project from the game's calls: a simple kinematic car, not EVP's source.
using UnityEngine;

namespace EVP
{
    [System.Serializable]
    public class Wheel { public Transform wheelTransform; public bool steer; }

    public class WheelData { public bool grounded; internal Quaternion rest; }

    public class VehicleController : MonoBehaviour
    {
        public Wheel[] wheels = new Wheel[0];
        public WheelData[] wheelData = new WheelData[0];
        public float steerInput, throttleInput, brakeInput;
        const float MaxForward = 30f, MaxReverse = 10f, Accel = 8f, BrakeDecel = 20f, Rolling = 0.5f, MaxSteer = 35f, WheelBase = 2.5f, WheelRadius = 0.35f, Reach = 0.6f;
        float spin;

        void FixedUpdate()
        {
            var rb = GetComponent<Rigidbody>();
            if (rb == null || rb.isKinematic) return;
            if (wheelData.Length != wheels.Length)
            {
                wheelData = new WheelData[wheels.Length];
                for (int i = 0; i < wheels.Length; i++)
                    wheelData[i] = new WheelData { rest = wheels[i].wheelTransform != null ? wheels[i].wheelTransform.localRotation : Quaternion.identity };
            }
            float dt = Time.fixedDeltaTime;
            float speed = Vector3.Dot(rb.velocity, transform.forward) + Mathf.Clamp(throttleInput, -1f, 1f) * Accel * dt;
            speed = Mathf.Clamp(Mathf.MoveTowards(speed, 0f, (Mathf.Clamp01(brakeInput) * BrakeDecel + Rolling) * dt), -MaxReverse, MaxForward);
            float steer = Mathf.Clamp(steerInput, -1f, 1f) * MaxSteer;
            rb.rotation = rb.rotation * Quaternion.Euler(0f, speed / WheelBase * Mathf.Tan(steer * Mathf.Deg2Rad) * Mathf.Rad2Deg * dt, 0f);
            float vy = rb.velocity.y + Physics.gravity.y * dt;
            float y = 0f;
            // Grounding comes from one line cast under the body, and every wheel reports that
            // result; EVP reads each wheel's own WheelCollider contact.
            bool grounded = vy <= 0f && Ground(out y);
            if (grounded) { vy = 0f; rb.position = new Vector3(rb.position.x, y, rb.position.z); }
            rb.velocity = rb.rotation * Vector3.forward * speed + Vector3.up * vy;
            spin = Mathf.Repeat(spin + speed / WheelRadius * Mathf.Rad2Deg * dt, 360f);
            for (int i = 0; i < wheels.Length; i++)
            {
                wheelData[i].grounded = grounded;
                if (wheels[i].wheelTransform != null)
                    wheels[i].wheelTransform.localRotation = Quaternion.Euler(spin, wheels[i].steer ? steer : 0f, 0f) * wheelData[i].rest;
            }
        }

        bool Ground(out float y)
        {
            var off = new System.Collections.Generic.List<Collider>();
            foreach (var c in GetComponentsInChildren<Collider>()) if (c.enabled) { c.enabled = false; off.Add(c); }
            RaycastHit hit;
            bool found;
            while ((found = Physics.Linecast(transform.position + Vector3.up * Reach, transform.position - Vector3.up * Reach, out hit, ~0)) && hit.collider.isTrigger)
            { hit.collider.enabled = false; off.Add(hit.collider); }
            foreach (var c in off) c.enabled = true;
            y = hit.point.y;
            return found;
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        bool paused;
        public void Pause() { paused = true; }
        public void Continue() { paused = false; }
    }

    public class TireMarksRenderer : MonoBehaviour { }
    public class TireParticleEmitter : MonoBehaviour { }
}
