/*
 * Top bar screen; its settings button opens the settings screen through the shared toggle with no
 * delay.
 */
using AldeRa.BottleShoot.System;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    public class TopScreen : ScreenBase
    {
        #region Button Clicks
        public void OnHomeButtonClick()
        {

        }

        public void OnPremiumUserButtonClick()
        {

        }

        public void OnCoinsButtonClick()
        {

        }

        public void OnSettingsClick()
        {
            OnToggleScreen(ScreenType.Settings, true, 0f);
        }
        #endregion
    }
}
