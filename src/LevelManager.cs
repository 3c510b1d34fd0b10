using UnityEngine;

/// <summary>
/// Holds the levels with their rounds, the level being played and the round reached in it. The highest
/// unlocked level is saved, and the next start plays it.
/// </summary>
public class LevelManager : MonoBehaviour
{
    private const string UNLOCKED_LEVEL_KEY = "UnlockedLevel";

    private static LevelManager m_Instance;

    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<LevelManager>();
            }
            return m_Instance;
        }
    }

    [SerializeField]
    private Level[] m_Levels;

    /// <summary>
    /// The level being played, from 1. Awake sets it to the highest unlocked level.
    /// </summary>
    [HideInInspector]
    public int currentLevel;

    /// <summary>
    /// The round being played, from 1
    /// </summary>
    [HideInInspector]
    public int currentRound = 1;

    private void Awake()
    {
        currentLevel = PlayerPrefs.GetInt(UNLOCKED_LEVEL_KEY, 1);
    }

    public Level GetCurrentLevel()
    {
        return m_Levels[currentLevel - 1];
    }

    public Round GetCurrentRound()
    {
        return GetCurrentLevel().round[currentRound - 1];
    }

    public int NoOfRounds()
    {
        return GetCurrentLevel().round.Length;
    }

    public bool IsLastRound()
    {
        return currentRound == NoOfRounds();
    }

    /// <summary>
    /// Saves the level after the current one as unlocked. The last level has none, and a level unlocked
    /// before stays unlocked.
    /// </summary>
    public void UnlockNextLevel()
    {
        if (currentLevel < m_Levels.Length && currentLevel >= PlayerPrefs.GetInt(UNLOCKED_LEVEL_KEY, 1))
        {
            PlayerPrefs.SetInt(UNLOCKED_LEVEL_KEY, currentLevel + 1);
            PlayerPrefs.Save();
        }
    }
}
