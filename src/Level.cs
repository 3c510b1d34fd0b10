using System;

/// <summary>
/// One level: its rounds and how its score counts. Set in the scene.
/// </summary>
[Serializable]
public class Level
{
    /// <summary>
    /// A bonus level shows a video ad to normal members when it starts
    /// </summary>
    public bool isBonusLevel;

    /// <summary>
    /// Points each prop hit is worth
    /// </summary>
    public int rewardMultiplier = 1;

    /// <summary>
    /// The last needed shot flies as a slow-motion bullet
    /// </summary>
    public bool slowMotion;

    public Round[] round;
}
