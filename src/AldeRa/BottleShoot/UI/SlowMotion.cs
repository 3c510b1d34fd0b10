using UnityEngine;

namespace AldeRa.BottleShoot.UI
{
    /// <summary>
    /// Slow-motion view of the last shot: while active, time runs slowly and the view follows the
    /// bullet. BulletForce puts the bullet and this view back under parent when the shot is over.
    /// </summary>
    public class SlowMotion : MonoBehaviour
    {
        [SerializeField]
        private Transform m_Bullet;

        /// <summary>
        /// Time scale while the bullet flies, e.g. 0.2 runs time at a fifth of its speed
        /// </summary>
        [SerializeField]
        private float m_TimeScale;

        /// <summary>
        /// Where the view stays from the bullet
        /// </summary>
        [SerializeField]
        private Vector3 m_Offset;

        /// <summary>
        /// The parent this view had before its first activation
        /// </summary>
        [HideInInspector]
        public Transform parent;

        private void Awake()
        {
            parent = transform.parent;
        }

        private void OnEnable()
        {
            Time.timeScale = m_TimeScale;
        }

        private void LateUpdate()
        {
            transform.position = m_Bullet.position + m_Offset;
        }

        private void OnDisable()
        {
            Time.timeScale = 1f;
        }
    }
}
