using System;

/// <summary>
/// What is saved of the player: membership and settings.
/// </summary>
[Serializable]
public class PlayerData
{
    public MemberType memberType;

    /// <summary>
    /// Degrees the view turns per unit of touch drag
    /// </summary>
    public float sensitivity;

    public bool isSoundOn;

    public bool isMusicOn;
}
