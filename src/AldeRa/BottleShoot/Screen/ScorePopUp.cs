using UnityEngine;
using UnityEngine.UI;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shows the points of a target hit for a moment, then lets GameManager check for the next round.
    /// </summary>
    public class ScorePopUp : ScreenBase
    {
        [SerializeField] private Text m_Score = null;

        /// <summary>
        /// Seconds the points stay on screen
        /// </summary>
        [SerializeField] private float m_ShowTime = 0.5f;

        /// <summary>
        /// The round check waits for the popup to close, so it comes after the caller has counted the hit.
        /// </summary>
        public void ShowScore(int score)
        {
            m_Score.text = "+" + score;
            gameObject.SetActive(true);
            Invoke("HideScore", m_ShowTime);
        }

        private void HideScore()
        {
            gameObject.SetActive(false);
            GameManager.Instance.EnableNextRound();
        }
    }
}
