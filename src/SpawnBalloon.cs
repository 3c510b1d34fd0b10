/*
 * On game start, spawns a randomly chosen tween every m_RepeatRate seconds at a random x between
 * the left and right markers, using the left marker's height and depth, and gives it m_TweenSpeed.
 * Pause cancels spawning and resume restarts it. Stop also deactivates this object, which
 * unsubscribes it from game events.
 */
using UnityEngine;

public class SpawnBalloon : ToggleTweenBase
{
    [SerializeField]
    protected float m_TweenSpeed;
    [SerializeField]
    protected float m_RepeatRate;

    [SerializeField]
    private Transform m_BalloonLeftTransform;
    [SerializeField]
    private Transform m_BalloonRightTransform;

    protected override void OnStartGame()
    {
        InvokeRepeating("OnSpawnBalloon", 0.1f, m_RepeatRate);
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

    private void OnSpawnBalloon()
    {
        int randomInt = Random.Range(0, m_Tweens.Length);
        float randomXPosition = Random.Range(m_BalloonLeftTransform.position.x, m_BalloonRightTransform.position.x);
        Vector3 pos = new Vector3(randomXPosition, m_BalloonLeftTransform.position.y, m_BalloonLeftTransform.position.z);
        Tween tween = m_Tweens[randomInt].Spawn(pos, Quaternion.identity);
        tween.TweenSpeed = m_TweenSpeed;
    }
}
