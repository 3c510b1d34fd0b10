using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Shown while the game is paused; its resume button closes it and the game runs on.
    /// </summary>
    public class PauseScreen : ScreenBase
    {
        public void OnResumeClick()
        {
            OnToggleScreen(ScreenType.Pause, false, 0f);
        }
    }
}
