using UnityEngine;
using UnityEngine.UI;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shows the current round's objective. Its play button starts the round.
    /// </summary>
    public class ObjectiveScreen : ScreenBase
    {
        [SerializeField] private Text m_Round = null;
        [SerializeField] private Text m_Objective = null;

        protected override void OnEnable()
        {
            Round round = LevelManager.Instance.GetCurrentRound();
            string score = round.infiniteScore ? "as many as you can" : round.score.ToString();
            string bullets = round.infiniteBullets ? "unlimited" : round.bullets.ToString();
            m_Round.text = "ROUND " + LevelManager.Instance.currentRound;
            m_Objective.text = "Hit " + score + " in " + round.time + " s with " + bullets + " bullets";
        }

        /// <summary>
        /// Shows the round's props and loads its bullets, then swaps this screen for the input screen,
        /// which starts the game.
        /// </summary>
        public void OnPlayClick()
        {
            GameManager.Instance.ToggleRoundAssets(true);
            GameManager.Instance.PlayerHand.SetAmmo();
            OnToggleScreen(ScreenType.Objective, false, 0f);
            OnToggleScreen(ScreenType.Input, true, 0f);
        }
    }
}
