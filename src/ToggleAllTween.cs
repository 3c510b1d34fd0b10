/// <summary>
/// Enables every tween component when the game starts or resumes and disables them all when it
/// stops or pauses, leaving their GameObjects active.
/// </summary>
public class ToggleAllTween : ToggleTweenBase
{
    protected override void OnStartGame()
    {
        for (int i = 0; i < m_Tweens.Length; i++)
        {
            m_Tweens[i].enabled = true;
        }
    }

    protected override void OnStopGame()
    {
        for (int i = 0; i < m_Tweens.Length; i++)
        {
            m_Tweens[i].enabled = false;
        }
    }

    protected override void OnPauseGame()
    {
        OnStopGame();
    }

    protected override void OnResumeGame()
    {
        OnStartGame();
    }
}
