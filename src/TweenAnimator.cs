using System;
using UnityEngine;

/// <summary>
/// Flip target: plays its flip on its Animator when hit, and reports hits and the ends of its flip
/// clips through static events.
/// </summary>
[RequireComponent(typeof(Animator))]
public class TweenAnimator : MonoBehaviour
{
    private static readonly int HIT = Animator.StringToHash("Hit");

    public static event Action<TargetAnimationType, TargetType> OnAnimationFinished;
    public static event Action<TweenAnimator> OnTargetHit;

    [SerializeField]
    private TargetType m_TargetType;

    [HideInInspector]
    public bool isHit;

    private Animator m_Animator;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Marks the target hit and flips it closed.
    /// </summary>
    public void OnHit()
    {
        isHit = true;
        m_Animator.SetBool(HIT, true);
        OnTargetHit?.Invoke(this);
    }

    /// <summary>
    /// Called by an animation event at the end of a flip clip, with the clip's TargetAnimationType.
    /// </summary>
    private void AnimationFinished(int targetAnimationType)
    {
        OnAnimationFinished?.Invoke((TargetAnimationType)targetAnimationType, m_TargetType);
    }
}
