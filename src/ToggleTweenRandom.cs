/*
 * Every two seconds after start, activates the GameObject of one randomly picked TweenAnimator
 * from its list if that object is inactive. Animators reported hit are removed from the list, so
 * they are never picked again, and once the list is empty nothing is activated. Pause stops the
 * timer just as stop does, and resume restarts it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleTweenRandom : ToggleTweenBase
{
    [SerializeField]
    private GameObject m_TweenParent;
    [SerializeField]
    private List<TweenAnimator> m_TweenAnimators;

    protected override void OnEnable()
    {
        base.OnEnable();
        TweenAnimator.OnAnimationFinished += OnAnimationFinished;
        TweenAnimator.OnTargetHit += OnTargetHit;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        TweenAnimator.OnAnimationFinished -= OnAnimationFinished;
        TweenAnimator.OnTargetHit -= OnTargetHit;
    }

    protected override void OnStartGame()
    {
        m_TweenParent.SetActive(true);
        // The parent is activated first so that children activated later are active in the
        // hierarchy.
        InvokeRepeating("EnableRandomTween", 0.1f, 2f);
    }

    protected override void OnStopGame()
    {
        CancelInvoke();
    }

    protected override void OnPauseGame()
    {
        OnStopGame();
    }

    protected override void OnResumeGame()
    {
        InvokeRepeating("EnableRandomTween", 0.1f, 2f);
    }

    private void OnAnimationFinished(TargetAnimationType targetAnimType, TargetType targetType)
    {
        switch (targetAnimType)
        {
            case TargetAnimationType.FlipXClose:
                break;
            case TargetAnimationType.FlipXOpen:
                break;
        }
    }

    private void OnTargetHit(TweenAnimator hitTweenAnimator)
    {
        if (m_TweenAnimators.Contains(hitTweenAnimator))
        {
            m_TweenAnimators.Remove(hitTweenAnimator);
        }
    }

    private void EnableRandomTween()
    {
        if (m_TweenAnimators.Count > 0)
        {
            int random = Random.Range(0, m_TweenAnimators.Count);
            // Picking an already active object skips that tick instead of retrying, so new
            // activations thin out as more are shown.
            if (!m_TweenAnimators[random].gameObject.activeSelf)
            {
                m_TweenAnimators[random].gameObject.SetActive(true);
            }
        }    
    }
}
