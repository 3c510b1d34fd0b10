/*
 * Turns screen and pop-up toggle requests into coroutines that wait, then apply the change in the
 * subclass. While this component is enabled, ScreenBase's static toggle events are routed to these
 * same entry points.
 */
using AldeRa.BottleShoot.Screen;
using System.Collections;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

public abstract class UIManagerBase : MonoBehaviour
{
    // Coroutines
    protected abstract IEnumerator WaitAndToggleScreen(ScreenType screenType, bool toggle, float waitTime);
    protected abstract IEnumerator WaitAndTogglePopUp(PopUpType popUpType, bool toggle, float waitTime);

    protected virtual void OnEnable()
    {
        ScreenBase.ToggleScreen += ToggleScreen;
        ScreenBase.TogglePopUp += TogglePopUp;
    }

    protected virtual void OnDisable()
    {
        ScreenBase.ToggleScreen -= ToggleScreen;
        ScreenBase.TogglePopUp -= TogglePopUp;
    }

    // Call this method to play coroutine!
    public void ToggleScreen(ScreenType screenType, bool toggle, float waitTime)
    {
        // The coroutine runs on this component, so deactivating its GameObject stops any toggle
        // that is still waiting.
        StartCoroutine(WaitAndToggleScreen(screenType, toggle, waitTime));
    }
    // Call this method to play coroutine!
    public void TogglePopUp(PopUpType popUpType, bool toggle, float waitTime)
    {
        StartCoroutine(WaitAndTogglePopUp(popUpType, toggle, waitTime));
    }
}
