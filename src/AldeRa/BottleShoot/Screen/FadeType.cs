namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// Which way LerpCanvas fades a panel when it opens
    /// </summary>
    public enum FadeType
    {
        FadeIn,
        FadeOut
    }
}
