/// <summary>
/// Membership bought in the store. Only normal members see ads.
/// </summary>
public enum MemberType
{
    Normal,
    Plus,
    Premium
}
