/*
 * Runs one play session of a shooting level. Start spawns the weapon rig matching the player's
 * current weapon under the object tagged as the player, loads the round's time limit and shows the
 * objective screen. The public canPlay flag gates firing, scoring and the countdown: StartGame and
 * ContinueGame set it, and a reached score target, an expired timer or an empty magazine clear it.
 * Score changes go out through UpdateScoreUI, and rounds advance by incrementing LevelManager's
 * currentRound, either from IncreaseScore() on a score target or from EnableNextRound on a hit
 * count.
 */
using AldeRa.BottleShoot.Player;
using AldeRa.BottleShoot.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using static AldeRa.BottleShoot.System.GameEnums;

public class GameManager : MonoBehaviour
{

    private static GameManager m_Instance;

    public static GameManager Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType<GameManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Raised with the running total after each score change, and once in Start so the display
    /// shows the starting value.
    /// </summary>
    public static event Action<float> UpdateScoreUI;


    [SerializeField] private Canvas m_Canvas;
    [SerializeField] private UIManager m_UIManager;
    /// <summary>
    /// One entry per weapon; InstantiatePlayer takes the first whose weaponType equals the player's
    /// current weapon.
    /// </summary>
    [SerializeField] private Player[] m_Player;

    [SerializeField] private PropsRoot m_PropsRoot;

    private PlayerHand m_PlayerHand;

    /// <summary>
    /// Indexed by round number minus one, because currentRound starts counting at 1.
    /// </summary>
    private GameObject[] m_RoundAssets;

    [HideInInspector]
    public bool canPlay;


    private float m_CurrentScore;
    /// <summary>
    /// Counts hits scored through IncreaseScore(int); EnableNextRound compares it with the round's
    /// score target and resets it to zero when a new round begins.
    /// </summary>
    private int m_HitCount;
    [HideInInspector]
    public float bonusScore;

    /// <summary>
    /// Remaining seconds, counted down by UpdateTimer and reset to 30 by ContinueGame.
    /// </summary>
    private float m_CurrentTime;

    public string TimeString
    {
        // Whole seconds as minutes and seconds, e.g. 75.8 is cut to 75 and shown as "01 : 15".
        get { return GetTime(m_CurrentTime); }
    }

    public float CurrentTime
    {
        get
        {
            return m_CurrentTime;
        }
        set
        {
            m_CurrentTime = value;
        }
    }

    public PlayerHand PlayerHand
    {
        get
        {
            return m_PlayerHand;
        }
    }

    public CrossHair CrossHair
    {
        get
        {
            return m_UIManager.InputScreen.CrossHair;
        }
    }

    public float Score
    {
        get
        {
            return m_CurrentScore;
        }
    }

    public Canvas Canvas
    {
        get
        {
            return m_Canvas;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        InstantiatePlayer();
        m_RoundAssets = m_PropsRoot.RoundAssets;
        m_CurrentTime = LevelManager.Instance.GetCurrentRound().time;
        m_UIManager.ToggleScreen(ScreenType.Objective, true, 0f);
        // ShowVideoAd itself only plays for Normal members, so bonus levels show no ad to Plus or
        // Premium players.
        if (LevelManager.Instance.GetCurrentLevel().isBonusLevel)
            AdManager.Instance.ShowVideoAd();

        if(UpdateScoreUI != null)
            UpdateScoreUI(m_CurrentScore);

    }

    private void InstantiatePlayer()
    {
        Player player = new Player();
        for (int i = 0; i < m_Player.Length; i++)
        {
            if(m_Player[i].weaponType == PlayerManager.Instance.currentWeapon.WeaponType)
            {
                player = m_Player[i];
                break;
            }
        }

        Transform playerTransform = GameObject.FindGameObjectWithTag(Tag.PLAYER).transform;

        // The rig is only spawned for an entry whose weaponType is not Null; otherwise
        // m_PlayerHand stays null and the fire handlers do nothing.
        if (player.weaponType != WeaponType.Null)
        {
            PlayerController playerGun = Instantiate(player.playerController);
            // Parenting with zero local position and rotation makes the weapon sit exactly at the
            // player transform and follow it.
            playerGun.transform.SetParent(playerTransform);
            playerGun.transform.localPosition = Vector3.zero;
            playerGun.transform.localRotation = Quaternion.identity;
            m_PlayerHand = playerGun.PlayerHand;
        }
    }

    public void StartGame()
    {
        m_PlayerHand.gameObject.SetActive(true);
        m_CurrentScore = 0;
        canPlay = true;
    }

    public void ToggleRoundAssets(bool toggle)
    {
        // True turns on only the current round's asset (round 2 uses index 1); false turns off
        // every round's asset.
        if(toggle)
        {
            m_RoundAssets[LevelManager.Instance.currentRound - 1].SetActive(toggle);
        }
        else
        {
            for(int i =0; i < LevelManager.Instance.NoOfRounds(); i++)
            {
                m_RoundAssets[i].SetActive(toggle);
            }
        }
    }

    #region Fire

    public void OnFireDown()
    {
        if (m_PlayerHand != null && canPlay)
        {
            m_PlayerHand.OnStartFire();
        }
    }

    public void OnFireUp()
    {
        if (m_PlayerHand != null)
        {
            // Fire is released whether or not play is running; the ammo check only happens during
            // play.
            m_PlayerHand.OnStopFire();
            if (canPlay)
                CheckGameStatus();
        }
    }

    public void OnZoomDown()
    {
        if (m_PlayerHand != null && canPlay)
        {
            m_PlayerHand.OnZoom();
        }
    }
    #endregion

    private void CheckGameStatus()
    {
        //Check for ammo
        if (!LevelManager.Instance.GetCurrentRound().infiniteBullets)
        {
            // Only rounds with limited bullets can end on an empty magazine.
            if (m_PlayerHand.GetGun.GetCurrentAmmo() <= 0)
            {
                GameOver();
            }
        }
    }

    public void IncreaseScore()
    {
        if(canPlay)
        {

            // Each call adds the level's rewardMultiplier, e.g. a multiplier of 2 against a target
            // of 10 clears the round on the fifth call.
            m_CurrentScore += LevelManager.Instance.GetCurrentLevel().rewardMultiplier;
            if (UpdateScoreUI != null)
                UpdateScoreUI(m_CurrentScore);

            //Check score
            if (!LevelManager.Instance.GetCurrentRound().infiniteScore)
            {
                // Play stops on reaching the target; a single-round level or the last round shows
                // the clear popup, any other round shows the objective screen and moves to the
                // next round.
                if (m_CurrentScore >= LevelManager.Instance.GetCurrentRound().score)
                {
                    canPlay = false;
                    if (LevelManager.Instance.NoOfRounds() == 1)
                    {
                        m_UIManager.TogglePopUp(PopUpType.LevelClear, true, 0.5f);
                    }
                    else
                    {
                        if (LevelManager.Instance.IsLastRound())
                        {
                                m_UIManager.TogglePopUp(PopUpType.LevelClear, true, 0.5f);
                        }
                        else
                        {
                            m_UIManager.ToggleScreen(ScreenType.Objective, true, 0.5f);
                            LevelManager.Instance.currentRound++;
                        }
                    }
                }
            }
        }
    }

    public void IncreaseScore(int score)
    {
        if (canPlay)
        {
            // Adds the given points, shows them in a popup and counts a hit, without checking any
            // target; EnableNextRound handles round completion.
            m_CurrentScore += score;

            m_UIManager.ScorePopUp.ShowScore(score);
            m_HitCount++;

            if (UpdateScoreUI != null)
                UpdateScoreUI(m_CurrentScore);
        }
    }

    private void CheckLevelStatus()
    {
        // The level target is the sum of all round targets times the multiplier, e.g. rounds of 5
        // and 10 with a multiplier of 2 need 30 points.
        float score = 0;
        for (int i = 0; i < LevelManager.Instance.NoOfRounds(); i++)
        {
            score += LevelManager.Instance.GetCurrentLevel().round[i].score;
        }
        float neededScore = score * LevelManager.Instance.GetCurrentLevel().rewardMultiplier;
        if (m_CurrentScore >= neededScore)
        {
            m_UIManager.TogglePopUp(PopUpType.LevelClear, true, 0.5f);
        }
        else
        {
            m_UIManager.TogglePopUp(PopUpType.LevelFail, true, 0.5f);
        }
    }

    public void EnableNextRound()
    {
        if (!LevelManager.Instance.GetCurrentRound().infiniteScore)
        {
            // Needs the hit count to equal the target exactly. The increment must sit between the
            // two toggles, since ToggleRoundAssets(true) reads currentRound to pick the new
            // round's asset.
            if (m_HitCount == LevelManager.Instance.GetCurrentRound().score)
            {
                if (LevelManager.Instance.NoOfRounds() == 1)
                {
                    canPlay = false;
                    CheckLevelStatus();
                }
                else
                {
                    if (LevelManager.Instance.IsLastRound())
                    {
                        canPlay = false;
                        CheckLevelStatus();
                    }
                    else
                    {
                        m_HitCount = 0;
                        ToggleRoundAssets(false);
                        LevelManager.Instance.currentRound++;
                        ToggleRoundAssets(true);
                    }
                }
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        UpdateTimer();
    }

    private void UpdateTimer()
    {
        if (canPlay)
        {
            if (m_CurrentTime > 0)
            {
                m_CurrentTime -= Time.deltaTime;
            }
            else
            {
                // Clamping to zero keeps the timer from showing negative time; rounds without a
                // score target count as cleared, others offer one more chance.
                m_CurrentTime = 0;
                canPlay = false;
                if (LevelManager.Instance.GetCurrentRound().infiniteScore)
                    m_UIManager.TogglePopUp(PopUpType.LevelClear, true, 0.5f);
                else
                    m_UIManager.TogglePopUp(PopUpType.OneMoreChance, true, 0.5f);
            }
        }
    }

    public void GameOver()
    {
        // The guard keeps the popup from opening twice once play has already stopped.
        if (canPlay)
        {
            canPlay = false;
            m_UIManager.TogglePopUp(PopUpType.OneMoreChance, true, 0.5f);
        }
    }

    public void ContinueGame()
    {
        canPlay = true;
        m_UIManager.ResumeGame();
        // Continuing always gives 5 bullets and 30 seconds, whatever the round's own settings.
        m_PlayerHand.GetGun.SetAmmo(5);
        m_CurrentTime = 30;
    }

    private string GetTime(float time)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds((int)time);
        return timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
    }

    public bool IsLastShot()
    {
        // True when the score is one below the round target, e.g. 9 against a target of 10.
        if (m_CurrentScore == LevelManager.Instance.GetCurrentRound().score - 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UpdateAmmoUI(int ammo)
    {
        m_UIManager.InputScreen.UpdateAmmoText(ammo);
    }
}
