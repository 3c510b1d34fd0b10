/*
 * Plays a chain of animators one at a time: start enables the first, and each time a Flip-type
 * target reports its X-close animation, the next animator is enabled. Ping-pong targets instead
 * schedule a rebind of every animator whose target hasn't been hit. Pause and resume disable and
 * re-enable only the current animator.
 */
using UnityEngine;

public class ToggleTweenAnimator : ToggleTweenBase
{
    [SerializeField]
    private GameObject m_TweenParent;
    [SerializeField]
    private Animator[] m_TweenAnimators;

    public int m_CurrentGameObj;
    private bool m_AnimatorRebind = false;

    protected override void OnEnable()
    {
        base.OnEnable();
        // OnAnimationFinished is a static event, so a finish reported by any TweenAnimator reaches
        // this handler, not only those in m_TweenAnimators.
        TweenAnimator.OnAnimationFinished += OnAnimationFinished;
        // -1 marks that no animator is current, so pause and resume do nothing before the game
        // starts.
        m_CurrentGameObj = -1;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        TweenAnimator.OnAnimationFinished -= OnAnimationFinished;
    }

    protected override void OnStartGame()
    {
        m_TweenParent.SetActive(true);
        m_CurrentGameObj = 0;
        if (m_TweenAnimators.Length != 0)
        {
            m_TweenAnimators[m_CurrentGameObj].enabled = true;
        }
    }

    protected override void OnStopGame()
    {
    }

    protected override void OnPauseGame()
    {
        if (m_CurrentGameObj >= 0 && m_CurrentGameObj < m_TweenAnimators.Length)
        {
            // Only the current animator is paused or resumed. Those not yet enabled are untouched,
            // and so are all of them before the start and after the last target has closed.
            m_TweenAnimators[m_CurrentGameObj].enabled = false;
        }
    }

    protected override void OnResumeGame()
    {
        if (m_CurrentGameObj >= 0 && m_CurrentGameObj < m_TweenAnimators.Length)
        {
            m_TweenAnimators[m_CurrentGameObj].enabled = true;
        }    
    }

    private void OnAnimationFinished(TargetAnimationType targetAnimType, TargetType targetType)
    {
        switch (targetAnimType)
        {
            case TargetAnimationType.FlipXClose:
                switch (targetType)
                {
                    case TargetType.None:
                        break;
                    case TargetType.Flip:
                    case TargetType.FlipAndMove:
                    case TargetType.FlipAndRotate:
                        // Once past the last animator, the index stays out of range, so pause and
                        // resume no longer touch any animator.
                        m_CurrentGameObj++;
                        if (m_CurrentGameObj < m_TweenAnimators.Length)
                        {
                            m_TweenAnimators[m_CurrentGameObj].enabled = true;
                        }
                        break;
                    case TargetType.FlipPingPong:
                        if (m_AnimatorRebind)
                        {
                            m_AnimatorRebind = false;
                        }
                        break;
                }
                break;
            case TargetAnimationType.FlipXOpen:
                switch (targetType)
                {
                    case TargetType.FlipPingPong:
                        // The flag lets only the first open schedule a rebind; clearing it on a
                        // later ping-pong close allows another to be scheduled.
                        if (!m_AnimatorRebind)
                        {
                            Invoke("RebindTweenAnimator", 6f);
                            m_AnimatorRebind = true;
                        }
                        break;
                }
                break;
            case TargetAnimationType.None:
                break;
            case TargetAnimationType.FlipYClose:
                break;
            case TargetAnimationType.FlipYOpen:
                break;
        }
    }

    private void RebindTweenAnimator()
    {
        for (int i = 0; i < m_TweenAnimators.Length; i++)
        {
            // Each animator's GameObject needs a TweenAnimator component. Hit targets are skipped
            // so Rebind doesn't reset them.
            if (!m_TweenAnimators[i].GetComponent<TweenAnimator>().isHit)
            {
                m_TweenAnimators[i].Rebind();
            }
        }
    }
}
