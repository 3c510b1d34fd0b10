/*
 * While enabled, pushes the Rigidbody backward along this object's forward axis with m_Force every
 * m_RepeatRate seconds, starting 0.1 seconds after enabling; disabling cancels the repeating call.
 */
using UnityEngine;

public class ContinousForce : MonoBehaviour
{
    private Rigidbody m_RigidBody;
    [SerializeField]
    private float m_Force;
    [SerializeField]
    private float m_RepeatRate;

    private void Awake()
    {
        m_RigidBody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        InvokeRepeating("AddForce", 0.1f, m_RepeatRate);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void AddForce()
    {
        m_RigidBody.AddForce(-transform.forward * m_Force, ForceMode.Force);
    }
}
