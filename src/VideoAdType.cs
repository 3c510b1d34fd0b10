/// <summary>
/// What a reward video is watched for, so its listener knows what to give.
/// </summary>
public enum VideoAdType
{
    OneMoreChance
}
