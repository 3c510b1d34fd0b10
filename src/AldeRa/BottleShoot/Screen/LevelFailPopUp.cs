using UnityEngine;
using UnityEngine.UI;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shows the score of a failed level, and an interstitial ad.
    /// </summary>
    public class LevelFailPopUp : ScreenBase
    {
        [SerializeField] private Text m_Score = null;

        protected override void OnEnable()
        {
            m_Score.text = GameManager.Instance.Score.ToString();
            AdManager.Instance.ShowInterstitialAd();
        }
    }
}
