/*
 * Rotates this transform from a touch-look axis pair, but only while GameManager allows play: yaw
 * comes from the horizontal axis and pitch from the vertical one. Scaled input adds to target
 * angles, the applied angles ease toward those targets, both are clamped, and the result is
 * composed onto the rotation captured in Awake. UpdateMouseLook is a second path that drives
 * separate horizontal and vertical transforms with quaternion clamps.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MouseLook : MonoBehaviour
{
    [SerializeField]
    private bool m_ClampVerticalRotation = true;
    [SerializeField]
    private bool m_ClampHorizontalRotation;
    [SerializeField]
    private float m_MinimumVerticalRotation = -90F;
    [SerializeField]
    private float m_MaximumVerticalRotation = 90F;
    [SerializeField]
    private float m_MinimumHorizontalRotation = -90F;
    [SerializeField]
    private float m_MaximumHorizontalRotation = 90F;

    private Quaternion m_HorizontalTargetRotation;
    private Quaternion m_VerticalTargetRotation;

    public Transform verticalTransform;
    public Transform horizontalTransform;
    private float m_Sensitivity;

    private float rotationX = 0F, rotationY = 0F;
    private float rotationXtemp = 0F, rotationYtemp = 0F;
    private Quaternion originalRotation;

    private void Awake()
    {
        m_HorizontalTargetRotation = horizontalTransform.localRotation;
        m_VerticalTargetRotation = verticalTransform.localRotation;
        // Sensitivity is read only once here, so a later change in player data takes effect on the
        // next Awake.
        m_Sensitivity = PlayerManager.Instance.playerData.sensitivity;
        originalRotation = transform.localRotation;
    }

    private void Update()
    {
        if (GameManager.Instance.canPlay)
        {
            UpdateMobileTouch();
        }
    }

    private void UpdateMouseLook()
    {
        Vector2 mouseInput = new Vector2(CrossPlatformInputManager.GetAxis("Mouse X"), CrossPlatformInputManager.GetAxis("Mouse Y"));
        m_HorizontalTargetRotation *= Quaternion.Euler (0f, mouseInput.x * m_Sensitivity, 0f);
        m_VerticalTargetRotation *= Quaternion.Euler (-mouseInput.y * m_Sensitivity, 0f, 0f);
        if (m_ClampVerticalRotation)
        {
            m_VerticalTargetRotation = ClampRotationAroundXAxis(m_VerticalTargetRotation);
        }

        if (m_ClampHorizontalRotation)
        {
            m_HorizontalTargetRotation = ClampRotationAroundYAxis(m_HorizontalTargetRotation);
        }
        horizontalTransform.localRotation = m_HorizontalTargetRotation;
        verticalTransform.localRotation = m_VerticalTargetRotation;
    }

    private void UpdateMobileTouch()
    {
        Vector2 mouseInput = new Vector2(CrossPlatformInputManager.GetAxis("Mouse XX"), CrossPlatformInputManager.GetAxis("Mouse YY"));
        rotationXtemp += mouseInput.x * m_Sensitivity;
        rotationYtemp += mouseInput.y * m_Sensitivity;
        // Each frame the applied angle closes half the gap to its target, scaled by timeScale; for
        // example, target 10 and applied 0 give 5, then 7.5. At timeScale 0 the angle does not
        // move.
        rotationX += ((rotationXtemp - rotationX)/2f) * Time.timeScale;
        rotationY += ((rotationYtemp - rotationY) / 2f) * Time.timeScale;

        // Resets the applied and target yaw together after a full turn. With the default ±90
        // limits, the clamp below keeps yaw from ever reaching this.
        if (rotationX >= 360f)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }
        if (rotationX <= -360f)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }
        
        rotationX = ClampAngle(rotationX, m_MinimumHorizontalRotation, m_MaximumHorizontalRotation);
        rotationY = ClampAngle(rotationY, m_MinimumVerticalRotation, m_MaximumVerticalRotation);
        // Targets are clamped too, so input pushed past a limit doesn't build up and hold the view
        // at the edge after the input reverses.
        rotationXtemp = ClampAngle(rotationXtemp, m_MinimumHorizontalRotation, m_MaximumHorizontalRotation);
        rotationYtemp = ClampAngle(rotationYtemp, m_MinimumVerticalRotation, m_MaximumVerticalRotation);
        Quaternion xAxis = Quaternion.AngleAxis(rotationX, Vector3.up);
        Quaternion yAxis = Quaternion.AngleAxis(rotationY, Vector3.left);

        // Yaw is applied in the original frame, then pitch in the yawed frame.
        transform.localRotation = originalRotation * xAxis * yAxis;
    }

    /// <summary>
    /// Dividing by w keeps the same rotation with w at 1, so x becomes tan(half angle) and
    /// 2·atan(x) recovers the angle. For example, 120° gives x 0.866 and w 0.5, so x/w is 1.732,
    /// atan is 60° and the angle is 120°; clamped to 90°, x becomes tan 45°, which is 1.
    /// </summary>
    private Quaternion ClampRotationAroundXAxis(Quaternion q)
    {
        q.x /= q.w;
        q.y /= q.w;
        q.z /= q.w;
        q.w = 1.0f;

        float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);

        angleX = Mathf.Clamp(angleX, m_MinimumVerticalRotation, m_MaximumVerticalRotation);

        q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);

        return q;
    }

    private Quaternion ClampRotationAroundYAxis(Quaternion q)
    {
        q.x /= q.w;
        q.y /= q.w;
        q.z /= q.w;
        q.w = 1.0f;

        float angleY = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.y);

        angleY = Mathf.Clamp(angleY, m_MinimumHorizontalRotation, m_MaximumHorizontalRotation);

        q.y = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleY);

        return q;
    }

    /// <summary>
    /// Shifts the angle by one turn only when it lies beyond ±360, then clamps; for example, 400
    /// becomes 40.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
