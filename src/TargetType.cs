/// <summary>
/// How a flip target moves, which decides what its toggler does when a flip ends
/// </summary>
public enum TargetType
{
    None,
    Flip,
    FlipAndMove,
    FlipAndRotate,
    FlipPingPong
}
