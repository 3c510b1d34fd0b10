using System;

/// <summary>
/// One round of a level: its time, the score that clears it and the bullets it gives.
/// </summary>
[Serializable]
public class Round
{
    /// <summary>
    /// Seconds the round adds to the clock
    /// </summary>
    public float time;

    /// <summary>
    /// Score that clears the round, or for point targets the number of hits
    /// </summary>
    public int score;

    public int bullets;

    /// <summary>
    /// The round has no score to reach and ends when the time is up
    /// </summary>
    public bool infiniteScore;

    public bool infiniteBullets;
}
