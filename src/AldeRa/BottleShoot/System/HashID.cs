using UnityEngine;

namespace AldeRa.BottleShoot.System
{
    /// <summary>
    /// Hashes of the player Animator's parameters, computed once.
    /// </summary>
    public static class HashID
    {
        public static readonly int zoom = Animator.StringToHash("Zoom");
        public static readonly int reload = Animator.StringToHash("Reload");
        public static readonly int fire = Animator.StringToHash("Fire");
    }
}
