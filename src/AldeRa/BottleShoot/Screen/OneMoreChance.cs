using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Offered when the ammo or the time runs out: a reward video buys more bullets and time, or the
    /// player gives up and the level fails.
    /// </summary>
    public class OneMoreChance : ScreenBase
    {
        protected override void OnEnable()
        {
            AdManager.VideoAdFinishEvent += OnVideoAdFinished;
        }

        private void OnDisable()
        {
            AdManager.VideoAdFinishEvent -= OnVideoAdFinished;
        }

        public void OnContinueClick()
        {
            AdManager.Instance.ShowRewardAd(VideoAdType.OneMoreChance);
        }

        public void OnGiveUpClick()
        {
            OnTogglePopUp(PopUpType.OneMoreChance, false, 0f);
            OnTogglePopUp(PopUpType.LevelFail, true, 0f);
        }

        /// <summary>
        /// Continues the game only once the video has been watched to the end.
        /// </summary>
        private void OnVideoAdFinished(VideoAdType videoAdType)
        {
            if (videoAdType == VideoAdType.OneMoreChance)
            {
                GameManager.Instance.ContinueGame();
                OnTogglePopUp(PopUpType.OneMoreChance, false, 0f);
            }
        }
    }
}
