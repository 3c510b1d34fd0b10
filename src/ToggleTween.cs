/*
 * Every m_RepeatRate seconds after start, activates the next tween's GameObject in array order.
 * Pause cancels the timer and resume restarts it; stop also deactivates this object.
 */
using UnityEngine;

public class ToggleTween : ToggleTweenBase
{
    [SerializeField]
    private float m_RepeatRate;
    private int m_CurrentTarget;

    protected override void OnStartGame()
    {
        InvokeRepeating("OnToggleTween", 0.1f, m_RepeatRate);
    }

    protected override void OnStopGame()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }

    protected override void OnPauseGame()
    {
        CancelInvoke();
    }

    protected override void OnResumeGame()
    {
        OnStartGame();
    }

    private void OnToggleTween()
    {
        // Wraps after the last tween, so three tweens activate as 0, 1, 2, 0.
        if (m_CurrentTarget > m_Tweens.Length - 1)
        {
            m_CurrentTarget = 0;
        }
        m_Tweens[m_CurrentTarget].gameObject.SetActive(true);
        m_CurrentTarget++;
    }
}
