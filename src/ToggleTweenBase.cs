/*
 * Base for components that react to game state: while enabled, the four abstract handlers are
 * subscribed to UIManager's static events.
 */
using UnityEngine;

public abstract class ToggleTweenBase : MonoBehaviour
{
    [SerializeField]
    protected Tween[] m_Tweens;

    protected abstract void OnStartGame();
    protected abstract void OnStopGame();
    protected abstract void OnPauseGame();
    protected abstract void OnResumeGame();

    /// <summary>
    /// Overrides of OnEnable or OnDisable must call base, or the component misses these events or
    /// stays subscribed after disabling.
    /// </summary>
    protected virtual void OnEnable()
    {
        UIManager.OnStartGame += OnStartGame;
        UIManager.OnStopGame += OnStopGame;
        UIManager.OnPauseGame += OnPauseGame;
        UIManager.OnResumeGame += OnResumeGame;
    }

    protected virtual void OnDisable()
    {
        UIManager.OnStartGame -= OnStartGame;
        UIManager.OnStopGame -= OnStopGame;
        UIManager.OnPauseGame -= OnPauseGame;
        UIManager.OnResumeGame -= OnResumeGame;
    }
}
