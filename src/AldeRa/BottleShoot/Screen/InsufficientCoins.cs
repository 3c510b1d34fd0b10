namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Popup shown when the player has too few coins. UIManager only shows and hides it.
    /// </summary>
    public class InsufficientCoins : ScreenBase
    {
    }
}
