/*
 * Gives a shell casing a randomized ejection impulse each time it is enabled, so pooled instances
 * fly anew on every reuse. Awake caches the Rigidbody before the first OnEnable.
 */
using UnityEngine;

namespace AldeRa.BottleShoot.Weapon
{
    [RequireComponent(typeof(Rigidbody))]
    public class BulletShell : MonoBehaviour
    {
        public float shellSpitForce = 1f;
        public float shellForceRandom = 0.5f;
        public float shellTorqueRandom = 1f;
        public float shellSpitTorqueX;
        public float shellSpitTorqueY;
        private Rigidbody m_RigidBody;

        private void Awake()
        {
            m_RigidBody = GetComponent<Rigidbody>();
        }

        private void OnEnable()
        {
            // Clears the velocity and spin left over from a pooled reuse before applying a new
            // ejection impulse.
            m_RigidBody.velocity = Vector3.zero;
            m_RigidBody.angularVelocity = Vector3.zero;
            // Both the local x and y force get the base plus a random 0..shellForceRandom. With
            // the defaults (1 and 0.5), each lies between 1 and 1.5, applied in the shell's own
            // axes.
            m_RigidBody.AddRelativeForce(new Vector3(shellSpitForce + Random.Range(0.0f, shellForceRandom), shellSpitForce + Random.Range(0.0f, shellForceRandom), 0), ForceMode.Impulse);
            // Torque around x and y varies by ±shellTorqueRandom around the set base values; z
            // spin is always zero.
            m_RigidBody.AddRelativeTorque(new Vector3(shellSpitTorqueX + Random.Range(-shellTorqueRandom, shellTorqueRandom), shellSpitTorqueY + Random.Range(-shellTorqueRandom, shellTorqueRandom), 0), ForceMode.Impulse);
        }
    }
}
