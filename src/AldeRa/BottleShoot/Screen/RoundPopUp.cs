namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Popup between rounds. UIManager only shows and hides it.
    /// </summary>
    public class RoundPopUp : ScreenBase
    {
    }
}
