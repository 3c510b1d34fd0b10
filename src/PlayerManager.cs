using AldeRa.BottleShoot.Scriptable;
using UnityEngine;

/// <summary>
/// Keeps the player's saved data and the weapon the player plays with.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    private const string PLAYER_DATA_KEY = "PlayerData";

    private static PlayerManager m_Instance;

    public static PlayerManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<PlayerManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The weapon the player plays with
    /// </summary>
    public BaseWeaponScriptableData currentWeapon;

    /// <summary>
    /// The data used until the player has saved any
    /// </summary>
    [SerializeField]
    private PlayerData m_DefaultPlayerData;

    private PlayerData m_PlayerData;

    /// <summary>
    /// Loaded from the saved data on first use, so it is ready for any Awake that reads it.
    /// </summary>
    public PlayerData playerData
    {
        get
        {
            if (m_PlayerData == null)
            {
                m_PlayerData = PlayerPrefs.HasKey(PLAYER_DATA_KEY) ? JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString(PLAYER_DATA_KEY)) : m_DefaultPlayerData;
            }
            return m_PlayerData;
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(PLAYER_DATA_KEY, JsonUtility.ToJson(playerData));
        PlayerPrefs.Save();
    }
}
