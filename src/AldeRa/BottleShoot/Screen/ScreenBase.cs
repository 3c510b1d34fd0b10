using System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Base of the screens and popups. A screen asks for another through the static events, which
    /// UIManagerBase hears while it is enabled.
    /// </summary>
    public abstract class ScreenBase : MonoBehaviour
    {
        public static event Action<ScreenType, bool, float> ToggleScreen;
        public static event Action<PopUpType, bool, float> TogglePopUp;

        /// <summary>
        /// Screens that show fresh values each time they open override this.
        /// </summary>
        protected virtual void OnEnable()
        {
        }

        protected void OnToggleScreen(ScreenType screenType, bool toggle, float waitTime)
        {
            ToggleScreen?.Invoke(screenType, toggle, waitTime);
        }

        protected void OnTogglePopUp(PopUpType popUpType, bool toggle, float waitTime)
        {
            TogglePopUp?.Invoke(popUpType, toggle, waitTime);
        }
    }
}
