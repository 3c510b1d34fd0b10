/*
 * Handles a bullet hit on a scoring target. A positive score adds that amount and leaves the
 * target in place; otherwise the default score increase runs, and the target is hidden and
 * exploded. Targets set to flip then play their hit tween.
 */
using AldeRa.BottleShoot.System;
using UnityEngine;

namespace AldeRa.BottleShoot.Objects
{
    public class TargetHit : MonoBehaviour
    {
        [SerializeField]
        private TweenAnimator m_TweenAnimator;

        [SerializeField]
        private Tween m_Tween;

        public int score = 0;

        /// <summary>
        /// Flips the object on hit
        /// </summary>
        [SerializeField]
        private bool m_FlipOnHit;

        /// <summary>
        /// Called when the target is hit by a bullet
        /// </summary>
        public void OnHit()
        {
            if(score > 0)
            {
                GameManager.Instance.IncreaseScore(score);
            }
            else
            {
                GameManager.Instance.IncreaseScore();
                gameObject.SetActive(false);
                GetComponent<MeshExploder>().Explode();
            }

            if(m_FlipOnHit)
            {
                m_TweenAnimator.OnHit();
                // The tween reference is optional; when present it is disabled after the flip
                // starts.
                if (m_Tween != null)
                {
                    m_Tween.enabled = false;
                }
            }
        }
    }
}
