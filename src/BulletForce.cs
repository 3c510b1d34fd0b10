/*
 * Drives a physical bullet. On enable it hides the main canvas, shows its mesh, pushes toward
 * hitPoint, turns on the slow-motion object and detaches from its parent. hitPoint must be set
 * before the object is activated. On its first collision it acts on tagged props and raises
 * OnBulletHit, then freezes and hides itself. One second later DisableObject reparents the bullet
 * and slow motion under the slow motion's parent, deactivates both, and shows the canvas again.
 */
using AldeRa.BottleShoot.Objects;
using AldeRa.BottleShoot.UI;
using System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

public class BulletForce : MonoBehaviour
{
    [SerializeField]
    private float m_Force;
    private Rigidbody m_RigidBody;

    private MeshRenderer m_Renderer;

    [HideInInspector]
    public Vector3 hitPoint;

    [SerializeField]
    private SlowMotion m_SlowMotion;

    public static event Action<Propstype> OnBulletHit;

    private void Awake()
    {
        m_RigidBody = GetComponent<Rigidbody>();
        m_Renderer = GetComponent<MeshRenderer>();
    }

    private void OnEnable()
    {
        GameManager.Instance.Canvas.gameObject.SetActive(false);
        m_Renderer.enabled = true;
        // The direction is not normalized, so the force grows with distance: a point 10 units away
        // with m_Force 50 gives a force of 500.
        m_RigidBody.AddForce((hitPoint - transform.position) * m_Force);
        m_SlowMotion.gameObject.SetActive(true);
        transform.parent = null;
    }

    private void OnDisable()
    {
        m_RigidBody.isKinematic = false;
        // DisableObject reparents before deactivating, so this zero position is relative to the
        // new parent.
        transform.localPosition = Vector3.zero;
    }

    private void OnCollisionEnter(Collision collision)
    {
        switch (collision.transform.tag)
        {
            case Tag.PROPS:
                Props prop = collision.transform.GetComponent<Props>();
                prop.OnHit();
                OnBulletHit?.Invoke(prop.Type);
                // Only the Props tag raises the score; bonus and target hits only raise the event.
                GameManager.Instance.IncreaseScore();
                break;
            case Tag.PROP_BONUS:
                collision.transform.GetComponent<Props>().OnHit();
                // A bonus hit is always reported as Bottle, whatever the prop's own type.
                OnBulletHit?.Invoke(Propstype.Bottle);
                break;
            case Tag.PROP_TARGET:
                collision.transform.GetComponent<TargetHit>().OnHit();
                OnBulletHit?.Invoke(Propstype.Target);
                break;
            case Tag.UNTAGGED:
                break;
        }
        // Any collision stops the bullet, including untagged or unlisted tags.
        m_RigidBody.isKinematic = true;
        m_Renderer.enabled = false;
        // The method is found by its name string, so renaming DisableObject breaks this call
        // without a compile error.
        Invoke("DisableObject", 1f);
    }

    private void DisableObject()
    {
        transform.SetParent(m_SlowMotion.parent);
        m_SlowMotion.transform.SetParent(m_SlowMotion.parent);
        m_SlowMotion.gameObject.SetActive(false);
        gameObject.SetActive(false);
        GameManager.Instance.Canvas.gameObject.SetActive(true);
    }
}
