namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Screen of a cleared level. UIManager only shows and hides it.
    /// </summary>
    public class LevelClearScreen : ScreenBase
    {
    }
}
