namespace AldeRa.BottleShoot.System
{
    /// <summary>
    /// The game's enumerations, imported with <c>using static</c> where they are used.
    /// </summary>
    public static class GameEnums
    {
        /// <summary>
        /// What a prop is, which decides how it reacts to a hit
        /// </summary>
        public enum Propstype
        {
            None,
            Bottle,
            Bonus,
            Balloon,
            Target,
            BullsEye,
            Hostage,
            Terrorist
        }

        public enum WeaponCategory
        {
            None,
            Gun,
            Pistol,
            Rifle,
            Throwable
        }

        /// <summary>
        /// Each weapon the player can hold. Null means no weapon.
        /// </summary>
        public enum WeaponType
        {
            Null = 0,
            SniperRifle
        }

        public enum GunCategory
        {
            None
        }

        public enum GunType
        {
            None
        }

        /// <summary>
        /// The currency an item is paid in
        /// </summary>
        public enum CostType
        {
            None
        }

        public enum GunFireType
        {
            Automatic,
            SemiAutomatic
        }

        /// <summary>
        /// UIScope hides the hands and shows a scope on screen while zoomed.
        /// </summary>
        public enum ZoomType
        {
            UIScope
        }

        public enum ScreenType
        {
            None,
            Objective,
            Input,
            Pause,
            LevelClear,
            LevelFail,
            Settings
        }

        public enum PopUpType
        {
            None,
            Round,
            LevelClear,
            LevelFail,
            OneMoreChance,
            InsufficientCoin,
            PremiumUser,
            AdCompleted,
            GunPurchase
        }

        /// <summary>
        /// What the weapon does, used to pick its sound
        /// </summary>
        public enum WeaponAction
        {
            TakeWeapon,
            Fire,
            Reload,
            DryFire
        }
    }
}
