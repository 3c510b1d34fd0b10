/*
 * Carries out the delayed screen and pop-up toggles requested through the base class, and
 * broadcasts game start, stop, pause and resume through static Actions that gameplay components
 * subscribe to. Showing the input screen starts the game, pausing clears GameManager.canPlay and
 * resuming sets it, and a cleared level unlocks the next one before stopping. Because these
 * Actions are static, their subscribers hear the events raised by any UIManager. Each raise does
 * nothing when there are no subscribers.
 */
using AldeRa.BottleShoot.Screen;
using System;
using System.Collections;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

public class UIManager : UIManagerBase
{
    [SerializeField]
    private ObjectiveScreen m_ObjectiveScreen;
    [SerializeField]
    private InputScreen m_InputScreen;
    [SerializeField]
    private LevelClearScreen m_LevelClear;
    [SerializeField]
    private LevelFailScreen m_LevelFail;
    [SerializeField]
    private PauseScreen m_Pause;
    [SerializeField]
    private RoundPopUp m_RoundPopUp;
    [SerializeField]
    private LevelFailPopUp m_LevelFailPopUp;
    [SerializeField]
    private LevelClearPopUp m_LevelClearPopUp;
    [SerializeField]
    private OneMoreChance m_OneMoreChance;
    [SerializeField]
    private InsufficientCoins m_InsufficientCoins;
    [SerializeField]
    private ScorePopUp m_ScorePopUp;
    [SerializeField]
    private SettingsScreen m_Settings;

    // Action callback
    public static Action OnStartGame;
    public static Action OnStopGame;
    public static Action OnPauseGame;
    public static Action OnResumeGame;

    protected override IEnumerator WaitAndToggleScreen(ScreenType screenType, bool toggle, float waitTime)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at zero the toggle waits until
        // time runs again.
        yield return new WaitForSeconds(waitTime);
        switch (screenType)
        {
            case ScreenType.Objective:
                // The objective and input screens alternate: showing one hides the other.
                m_InputScreen.gameObject.SetActive(!toggle);
                if (toggle)
                {
                    // toggle round object & add time
                    GameManager.Instance.ToggleRoundAssets(!toggle);
                    // Time is added only from round 2 onward; in round 2, CurrentTime grows by
                    // that round's time, while round 1 gets none here.
                    if (LevelManager.Instance.currentRound > 1)
                    {
                        GameManager.Instance.CurrentTime += LevelManager.Instance.GetCurrentRound().time;
                    }
                }
                m_ObjectiveScreen.gameObject.SetActive(toggle);
                break;
            case ScreenType.Input:
                m_InputScreen.gameObject.SetActive(toggle);
                if (toggle)
                {
                    // GameManager.StartGame runs before any OnStartGame subscriber.
                    GameManager.Instance.StartGame();
                    OnStartGame?.Invoke();
                }
                break;
            case ScreenType.Pause:
                m_Pause.gameObject.SetActive(toggle);
                if(toggle)
                {
                    // Subscribers hear the pause before canPlay is cleared, and hear the resume
                    // before canPlay is set again.
                    OnPauseGame?.Invoke();
                    GameManager.Instance.canPlay = false;
                }
                else
                {
                    OnResumeGame?.Invoke();
                    GameManager.Instance.canPlay = true;
                }
                break;
            case ScreenType.LevelClear:
                m_LevelClear.gameObject.SetActive(toggle);
                break;
            case ScreenType.LevelFail:
                m_LevelFail.gameObject.SetActive(toggle);
                break;
            case ScreenType.Settings:
                m_Settings.gameObject.SetActive(toggle);
                break;
            case ScreenType.None:
                break;
        }
    }

    protected override IEnumerator WaitAndTogglePopUp(PopUpType popUpType, bool toggle, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        switch (popUpType)
        {
            case PopUpType.Round:
                m_RoundPopUp.gameObject.SetActive(toggle);
                break;
            case PopUpType.LevelClear:
                m_LevelClearPopUp.gameObject.SetActive(toggle);
                if (toggle)
                {
                    LevelManager.Instance.UnlockNextLevel();
                    OnStopGame?.Invoke();
                }
                break;
            case PopUpType.LevelFail:
                m_LevelFailPopUp.gameObject.SetActive(toggle);
                if (toggle)
                {
                    // A failed level stops listeners without unlocking anything.
                    OnStopGame?.Invoke();
                }
                break;
            case PopUpType.OneMoreChance:
                m_OneMoreChance.gameObject.SetActive(toggle);
                if (toggle)
                {
                    // This pop-up pauses listeners but leaves canPlay and the pause screen as they
                    // are.
                    OnPauseGame?.Invoke();
                }
                break;
            case PopUpType.InsufficientCoin:
                m_InsufficientCoins.gameObject.SetActive(toggle);
                break;
            case PopUpType.None:
                break;
            case PopUpType.PremiumUser:
                break;
            case PopUpType.AdCompleted:
                break;
            case PopUpType.GunPurchase:
                break;
        }
    }

    /// <summary>
    /// Raises only the resume event; unlike hiding the pause screen, this leaves canPlay and the
    /// pause screen unchanged.
    /// </summary>
    public void ResumeGame()
    {
        OnResumeGame?.Invoke();
    }

    public InputScreen InputScreen { get => m_InputScreen; }
    public ScorePopUp ScorePopUp { get => m_ScorePopUp; }
}
