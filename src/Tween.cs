/*
 * Moves or turns its GameObject every frame, according to a mode (TweenType) and an axis
 * (TweenDirection) set in the Inspector. Update calls UpdateTween, which branches on the mode and
 * then the axis. Position mode keeps moving along a local axis, or toward m_ToTransform, and can
 * hand the object to Recycle or deactivate it on arrival. PingPong moves back and forth between
 * the From and To positions, using m_Direction as shared state across frames. PingPongRotation
 * rebuilds the rotation from Time.time each frame, and OnEnable can snap the object back to From
 * before it starts again.
 */
using Midetra.ObjectPool;
using UnityEngine;

public class Tween : MonoBehaviour
{
    public enum TweenType {
        Position, Rotation, PingPong, None, PingPongRotation
    }

    public enum TweenDirection {
        XAxis, YAxis, ZAxis, None, All
    }

    [SerializeField] private TweenType   m_TweenType;
    [SerializeField] private TweenDirection   m_TweenDirection;
    /// <summary>
    /// Units per second for the Position and PingPong modes, and degrees per second for Rotation
    /// and PingPongRotation.
    /// </summary>
    [SerializeField] private float          m_TweenSpeed;
    /// <summary>
    /// Read by OnEnable, by the PingPong flip test and by PingPongRotation. Those last two modes
    /// need it set.
    /// </summary>
    [SerializeField] private Transform          m_FromTransform;
    [SerializeField] private Transform          m_ToTransform;
    /// <summary>
    /// Checked only in Position mode. When it is on, m_ToTransform is required on every axis.
    /// </summary>
    [SerializeField] private bool               m_RecycleOnReach;
    /// <summary>
    /// Used only by Position mode on All without recycling. When it is off, the object just stays
    /// at the target.
    /// </summary>
    [SerializeField] private bool               m_DisableOnReach;
    [SerializeField] private bool               m_StartFromBeginning;
    
    /// <summary>
    /// Sign of the PingPong step, either 1 or -1. It carries over between frames and across disable
    /// and enable.
    /// </summary>
    private float m_Direction;

    /// <summary>
    /// Write-only. The new speed applies from the next Update. In PingPongRotation the angle is
    /// Time.time times speed, so a new speed makes the rotation jump to another point in its cycle.
    /// </summary>
    public float TweenSpeed {
        set
        {
            m_TweenSpeed = value;
        }
    }

    void OnEnable()
    {
        // This runs on every enable, including after the object deactivated itself on reach. It
        // resets the position only, not m_Direction or the rotation.
        if (m_FromTransform != null && m_StartFromBeginning)
        {
            transform.position = m_FromTransform.position;
        }
    }

    private void Awake()
    {
        // Awake runs once, before the first OnEnable. A re-enabled object therefore keeps whatever
        // PingPong direction it had before.
        m_Direction = 1;
    }

    private void Update()
    {
        UpdateTween();
    }

    private void UpdateTween()
    {
        switch (m_TweenType)
        {
            case TweenType.Position:
                switch (m_TweenDirection)
                {
                    case TweenDirection.None:
                        break;
                    case TweenDirection.XAxis:
                        if (m_RecycleOnReach)
                        {
                            // Arrival is within 0.1 units of the target along the axis of travel,
                            // so a step past it or a path beside it still counts. m_ToTransform
                            // must be set whenever recycling is on.
                            if(Vector3.Dot(m_ToTransform.position - transform.position, transform.right) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            // Translate defaults to self space, so the move is along local X.
                            transform.Translate(Vector3.right * m_TweenSpeed * Time.deltaTime);   
                                
                            }
                        }
                        else
                        {
                        // Without recycling the object moves forever, and m_ToTransform is never
                        // read, so it may be left empty.
                        transform.Translate(Vector3.right * m_TweenSpeed * Time.deltaTime);
                        }
                        break;
                    case TweenDirection.YAxis:
                        if (m_RecycleOnReach)
                        {
                            // Same test as on X, measured along the object's current up vector.
                            if(Vector3.Dot(m_ToTransform.position - transform.position, transform.up) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            transform.Translate(Vector3.up * m_TweenSpeed * Time.deltaTime);   
                                
                            }
                        }
                        else
                        {
                        transform.Translate(Vector3.up * m_TweenSpeed * Time.deltaTime);   
                        }
                        break;
                    case TweenDirection.ZAxis:
                        if (m_RecycleOnReach)
                        {
                            if(Vector3.Dot(m_ToTransform.position - transform.position, transform.forward) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            transform.Translate(Vector3.forward * m_TweenSpeed * Time.deltaTime);   
                                
                            }   
                        }
                        else
                        {
                        transform.Translate(Vector3.forward * m_TweenSpeed * Time.deltaTime);
                        }   
                        break;
                    case TweenDirection.All:
                        if (m_RecycleOnReach)
                        {
                            // MoveTowards never overshoots, so the object lands exactly on the
                            // target and the test passes on a later frame. At speed 5 and
                            // deltaTime 0.02 each step is at most 0.1.
                            if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                 gameObject.Recycle();
                            }else{
                                transform.position = Vector3.MoveTowards(transform.position, m_ToTransform.position, (Time.deltaTime * m_TweenSpeed));
                            }   
                        }
                        else
                        {   
                        // Once the target is reached and disabling is off, every frame only
                        // repeats this test, so the object stays where it is.
                        if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                if(m_DisableOnReach){
                                   // Deactivating stops Update. The next enable runs OnEnable
                                   // again.
                                   gameObject.SetActive(false);
                                }
                       
                            }else{
                                transform.position = Vector3.MoveTowards(transform.position, m_ToTransform.position, (Time.deltaTime * m_TweenSpeed));
                            }
                        }
                        break;
                    default:
                        break;
               }
                break;

                case TweenType.Rotation:
                switch (m_TweenDirection)
                {
                    case TweenDirection.None:
                        break;
                    case TweenDirection.XAxis:
                        // Rotate also defaults to self space, so this turns about local X. Speed
                        // is in degrees per second.
                        transform.Rotate(Vector3.right * m_TweenSpeed * Time.deltaTime);
                        break;
                    case TweenDirection.YAxis:
                        transform.Rotate(Vector3.up * m_TweenSpeed * Time.deltaTime);
                        break;
                    case TweenDirection.ZAxis:
                        transform.Rotate(Vector3.forward * m_TweenSpeed * Time.deltaTime);
                        break;
                    // All ends up here, so it does nothing in the Rotation and PingPong modes.
                    default:
                        break;
               }
                break;

            case TweenType.PingPong:
                switch (m_TweenDirection)
                {
                    case TweenDirection.None:
                        break;
                    case TweenDirection.XAxis:
                        // The step is along local X, but the flip tests world X after the move, so
                        // it can pass a bound by up to one step. With From.x 0, To.x 2, speed 4
                        // and deltaTime 0.1, x goes 0.4, 0.8 and so on to 2.0, then the direction
                        // turns to -1. This expects From.x to be below To.x.
                        transform.Translate(Vector3.right * Time.deltaTime * m_Direction * m_TweenSpeed);
                        if(transform.position.x >= m_ToTransform.position.x)
                        m_Direction = -1;
                        else if(transform.position.x <= m_FromTransform.position.x)
                        m_Direction = 1;
                        break;
                    case TweenDirection.YAxis:
                        // As on X, the move is along local up and the flip checks world Y.
                        transform.Translate(Vector3.up * Time.deltaTime * m_Direction * m_TweenSpeed);
                        if(transform.position.y >= m_ToTransform.position.y)
                        m_Direction = -1;
                        else if(transform.position.y <= m_FromTransform.position.y)
                        m_Direction = 1;
                        break;
                    case TweenDirection.ZAxis:
                        // Same scheme on local forward, with the bounds tested on world Z.
                        transform.Translate(Vector3.forward * Time.deltaTime * m_Direction * m_TweenSpeed);
                        if(transform.position.z >= m_ToTransform.position.z)
                        m_Direction = -1;
                        else if(transform.position.z <= m_FromTransform.position.z)
                        m_Direction = 1;
                        break;
                    default:
                        break;
               }
                break;

            case TweenType.PingPongRotation:
            // None and All leave this at 0, so the ping-pong angle has no range on those axes.
            float distance = 0;
            switch (m_TweenDirection)
                {
                    case TweenDirection.None:
                        break;
                    case TweenDirection.XAxis:
                        // Euler angles read back in the 0..360 range, so a To of -30 reads as 330;
                        // DeltaAngle gives the shorter arc, 30.
                        distance = Mathf.Abs(Mathf.DeltaAngle(m_FromTransform.localEulerAngles.x, m_ToTransform.localEulerAngles.x));
                        break;
                    case TweenDirection.YAxis:
                        distance = Mathf.Abs(Mathf.DeltaAngle(m_FromTransform.localEulerAngles.y, m_ToTransform.localEulerAngles.y));
                        break;
                    case TweenDirection.ZAxis:
                        distance = Mathf.Abs(Mathf.DeltaAngle(m_FromTransform.localEulerAngles.z, m_ToTransform.localEulerAngles.z));
                        break;
                    default:
                        break;
               }
                // The angle is recomputed from the From pose every frame, never accumulated:
                // Mathf.PingPong(Time.time * speed, distance) runs 0..distance..0, and RotateTowards
                // turns that many degrees from From toward To along the shorter arc. With From 0 and
                // To 90 on Y at speed 45, Time.time 3 gives PingPong(135, 90) = 45, so Y is 45.
                transform.localRotation = Quaternion.RotateTowards(m_FromTransform.localRotation, m_ToTransform.localRotation, Mathf.PingPong(Time.time * m_TweenSpeed, distance));

                break;
        }
    }   

    /// <summary>
    /// Each component swings on its own between its from and to values, moving one unit per unit of
    /// time. With from.x 2, to.x 4 and time 3, PingPong(3, 2) is 1, so x is 3.
    /// </summary>
    Vector3 PingPongVector(float time, Vector3 fromVector, Vector3 toVector){
            return new Vector3(Mathf.PingPong(time, toVector.x - fromVector.x) + fromVector.x, 
                               Mathf.PingPong(time, toVector.y - fromVector.y) + fromVector.y, 
                               Mathf.PingPong(time,  toVector.z - fromVector.z)+ fromVector.z);
    }

    float PingPong(float time,float fromValue, float toValue){
            // Single-value form of PingPongVector. With from 10, to 20 and time 25,
            // Mathf.PingPong(25, 10) is 5, which gives 15.
            return Mathf.PingPong(time, toValue - fromValue) + fromValue;
    }
}
