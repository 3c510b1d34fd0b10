namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Screen of a failed level. UIManager only shows and hides it.
    /// </summary>
    public class LevelFailScreen : ScreenBase
    {
    }
}
