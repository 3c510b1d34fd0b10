using Midetra.ObjectPool;
using UnityEngine;

public class 
Tween : MonoBehaviour
{
    public enum TweenType {
        Position, Rotation, PingPong, None, PingPongRotation
    }

    public enum TweenDirection {
        XAxis, YAxis, ZAxis, None, All
    }

    [SerializeField] private TweenType   m_TweenType;
    [SerializeField] private TweenDirection   m_TweenDirection;
    [SerializeField] private float          m_TweenSpeed;
    [SerializeField] private Transform          m_FromTransform;
    [SerializeField] private Transform          m_ToTransform;
    [SerializeField] private bool               m_RecycleOnReach;
    [SerializeField] private bool               m_DisableOnReach;
    [SerializeField] private bool               m_StartFromBeginning;
    
    private float m_Direction;

    /// <summary>
    /// Write-only; lets spawners change speed at run time, taking effect the next frame.
    /// </summary>
    public float 
    TweenSpeed {
        set
        {
            m_TweenSpeed = value;
        }
    }

    void
    OnEnable()
    {
        if (m_FromTransform != null && m_StartFromBeginning)
        {
            // Only snaps position, not rotation, so pooled objects restart from From each time
            // they are re-enabled.
            transform.position = m_FromTransform.position;
        }
    }

    private void
    Awake()
    {
        // Set in Awake, not OnEnable, so a recycled object resumes with whatever direction it had
        // when disabled.
        m_Direction = 1;
    }

    private void
    Update()
    {
        UpdateTween();
    }

    private void
    UpdateTween()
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
                            // Arrival is within 0.1 units, so a step of speed * deltaTime larger
                            // than 0.2 can skip past the target and the object keeps moving
                            // without being recycled. m_ToTransform must be set whenever recycling
                            // is on.
                            if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            // Translate defaults to self space, so transform.right is treated as a
                            // local vector.
                            transform.Translate(transform.right * m_TweenSpeed * Time.deltaTime);   
                                
                            }
                        }
                        else
                        {
                        transform.Translate(transform.right * m_TweenSpeed * Time.deltaTime);
                        }
                        break;
                    case TweenDirection.YAxis:
                        if (m_RecycleOnReach)
                        {
                            if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            transform.Translate(transform.up * m_TweenSpeed * Time.deltaTime);   
                                
                            }
                        }
                        else
                        {
                        transform.Translate(transform.up * m_TweenSpeed * Time.deltaTime);   
                        }
                        break;
                    case TweenDirection.ZAxis:
                        if (m_RecycleOnReach)
                        {
                            if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                 gameObject.Recycle();
                            }else{
                            transform.Translate(transform.forward * m_TweenSpeed * Time.deltaTime);   
                                
                            }   
                        }
                        else
                        {
                        transform.Translate(transform.forward * m_TweenSpeed * Time.deltaTime);
                        }   
                        break;
                    case TweenDirection.All:
                        if (m_RecycleOnReach)
                        {
                            if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                 gameObject.Recycle();
                            }else{
                                // MoveTowards never overshoots, so this branch reliably gets
                                // within the 0.1 threshold and recycles.
                                transform.position = Vector3.MoveTowards(transform.position, m_ToTransform.position, (Time.deltaTime * m_TweenSpeed));
                            }   
                        }
                        else
                        {   
                        // With neither flag set the object stops at the target and stays active;
                        // this check runs again every frame.
                        if(Vector3.Distance(transform.position, m_ToTransform.position) <= .1f){
                                if(m_DisableOnReach){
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
                        // Rotate also defaults to self space, so the world axis given by
                        // transform.right is read as a local axis; this matches local X only while
                        // unrotated. Speed is in degrees per second.
                        transform.Rotate(transform.right * m_TweenSpeed * Time.deltaTime);
                        break;
                    case TweenDirection.YAxis:
                        transform.Rotate(transform.up * m_TweenSpeed * Time.deltaTime);
                        break;
                    case TweenDirection.ZAxis:
                        transform.Rotate(transform.forward * m_TweenSpeed * Time.deltaTime);
                        break;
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
                        // m_Direction flips between 1 and -1; m_Direction is set in Awake so the
                        // first frame moves toward To.
                        transform.Translate(Vector3.right * Time.deltaTime * m_Direction * m_TweenSpeed);
                        // The flip checks world X but the move is along local right, so it only
                        // reverses as intended while the object is unrotated. The else-if means
                        // that when From is at or past To on this axis, only the -1 branch can
                        // fire.
                        if(transform.position.x >= m_ToTransform.position.x)
                        m_Direction = -1;
                        else if(transform.position.x <= m_FromTransform.position.x)
                        m_Direction = 1;
                        break;
                    case TweenDirection.YAxis:
                        // Local up passed to Translate in self space is applied as a local offset,
                        // so the actual direction depends on the current rotation.
                        transform.Translate(transform.up * Time.deltaTime * m_Direction * m_TweenSpeed);
                        if(transform.position.y >= m_ToTransform.position.y)
                        m_Direction = -1;
                        else if(transform.position.y <= m_FromTransform.position.y)
                        m_Direction = 1;
                        break;
                    case TweenDirection.ZAxis:
                        transform.Translate(transform.forward * Time.deltaTime * m_Direction * m_TweenSpeed);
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
            // Stays 0 for None or All, so PingPong returns 0 and the object holds the From
            // rotation.
            float distance = 0;
            switch (m_TweenDirection)
                {
                    case TweenDirection.None:
                        break;
                    case TweenDirection.XAxis:
                        // Euler angles read back in the 0..360 range, so a To of -30 reads as 330
                        // and the distance from 0 becomes 330, not 30.
                        distance = Mathf.Abs(m_ToTransform.localEulerAngles.x - m_FromTransform.localEulerAngles.x);
                        break;
                    case TweenDirection.YAxis:
                        distance = Mathf.Abs(m_ToTransform.localEulerAngles.y - m_FromTransform.localEulerAngles.y);
                        break;
                    case TweenDirection.ZAxis:
                        distance = Mathf.Abs(m_ToTransform.localEulerAngles.z - m_FromTransform.localEulerAngles.z);
                        break;
                    default:
                        break;
               }
                // The angle is recomputed from the From pose every frame, never accumulated:
                // Mathf.PingPong(Time.time * speed, distance) runs 0..distance..0, and MoveTowards
                // caps the step at that many degrees per component. With From 0 and To 90 on Y at
                // speed 45, Time.time 3 gives PingPong(135, 90) = 45, so Y is 45.
                transform.localEulerAngles = Vector3.MoveTowards(m_FromTransform.localEulerAngles, m_ToTransform.localEulerAngles, Mathf.PingPong(Time.time * m_TweenSpeed, distance));

                break;
        }
    }   

    /// <summary>
    /// Each axis ping-pongs between From and To; an axis where To is below From gives a negative
    /// length to Mathf.PingPong.
    /// </summary>
    Vector3 PingPongVector(float time, Vector3 fromVector, Vector3 toVector){
            return new Vector3(Mathf.PingPong(time, toVector.x - fromVector.x) + fromVector.x, 
                               Mathf.PingPong(time, toVector.y - fromVector.y) + fromVector.y, 
                               Mathf.PingPong(time,  toVector.z - fromVector.z)+ fromVector.z);
    }

    float PingPong(float time,float fromValue, float toValue){
            return Mathf.PingPong(time, toValue - fromValue) + fromValue;
    }
}
