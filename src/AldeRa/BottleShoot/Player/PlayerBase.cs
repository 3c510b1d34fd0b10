using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Player
{
    /// <summary>
    /// Base for player scripts, forwarding actions to m_Gun. m_Gun must be assigned in the
    /// inspector, since none of these calls check for null.
    /// </summary>
    public class PlayerBase : MonoBehaviour
    {
        /// <summary>
        /// Reference to the gun script
        /// </summary>
        [SerializeField]
        protected Weapon.Gun m_Gun;

        /// <summary>
        /// Reference to the Weapon Type
        /// </summary>
        [SerializeField]
        protected WeaponCategory m_WeaponCategory;

        /// <summary>
        /// Called to fire the gun
        /// </summary>
        public virtual void OnStartFire()
        {
            m_Gun.StartFire();
        }

        /// <summary>
        /// Called to stop firing the gun
        /// </summary>
        public virtual void OnStopFire()
        {
            m_Gun.StopFire();
        }


        /// <summary>
        /// Called to reload the gun
        /// </summary>
        public virtual void OnReload()
        {
            // Calls Gun.Reload directly. PlayerAnimator's ReloadGun makes the same call from an
            // animation event.
            m_Gun.Reload();
        }

        /// <summary>
        /// Called to zoom the gun
        /// </summary>
        public virtual void OnZoom()
        {

        }

        /// <summary>
        /// Called when player loses
        /// </summary>
        public virtual void OnGameOver()
        {

        }

        /// <summary>
        /// Called when player respawns
        /// </summary>
        public virtual void OnRespawn()
        {

        }

        /// <summary>
        /// Forwards to the gun to set its ammo count.
        /// </summary>
        public virtual void SetAmmo()
        {
            m_Gun.SetAmmoCount();
        }

        /// <summary>
        /// Gets reference to the Gun
        /// </summary>
        public Weapon.Gun GetGun
        {
            // Read-only access to the serialized gun reference.
            get { return m_Gun; }
        }
    }
}
