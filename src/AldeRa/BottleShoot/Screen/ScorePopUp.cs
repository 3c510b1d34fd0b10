using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shows the points of a target hit for a moment, and lets GameManager check for the next round.
    /// </summary>
    public class ScorePopUp : ScreenBase
    {
        [SerializeField] private Text m_Score = null;

        /// <summary>
        /// Seconds the points stay on screen
        /// </summary>
        [SerializeField] private float m_ShowTime = 0.5f;

        /// <summary>
        /// The round check waits for the end of the hit's frame, so it comes after the caller has counted the
        /// hit and before any later press. The points stay up for m_ShowTime from the latest hit.
        /// </summary>
        public void ShowScore(int score)
        {
            m_Score.text = "+" + score;
            gameObject.SetActive(true);
            CancelInvoke("HideScore");
            Invoke("HideScore", m_ShowTime);
            StartCoroutine(CheckRound());
        }

        private IEnumerator CheckRound()
        {
            yield return new WaitForEndOfFrame();
            GameManager.Instance.EnableNextRound();
        }

        private void HideScore()
        {
            gameObject.SetActive(false);
        }
    }
}
