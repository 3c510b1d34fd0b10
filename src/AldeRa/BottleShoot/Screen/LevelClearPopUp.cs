using UnityEngine;
using UnityEngine.UI;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shows the score and bonus of a cleared level, and an interstitial ad.
    /// </summary>
    public class LevelClearPopUp : ScreenBase
    {
        [SerializeField] private Text m_Score = null;
        [SerializeField] private Text m_Bonus = null;

        protected override void OnEnable()
        {
            m_Score.text = GameManager.Instance.Score.ToString();
            m_Bonus.text = GameManager.Instance.bonusScore.ToString();
            AdManager.Instance.ShowInterstitialAd();
        }
    }
}
