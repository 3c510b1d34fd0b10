/// <summary>
/// The flip clips of a target, as their animation events report them
/// </summary>
public enum TargetAnimationType
{
    None,
    FlipXClose,
    FlipXOpen,
    FlipYClose,
    FlipYOpen
}
