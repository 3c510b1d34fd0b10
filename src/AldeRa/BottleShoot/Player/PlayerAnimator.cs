/*
 * Drives the player's Animator from the gun's state. Each frame, for guns and rifles, the gun's
 * fire, reload and zoom flags are copied into animator bools. Animation events report back through
 * OnAnimationCompleted to arm the weapon or finish a reload. Rebind resets the animator on
 * re-enable and on game over.
 */
using AldeRa.BottleShoot.System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Player
{
    public class PlayerAnimator : PlayerBase
    {
        //Reference to the animator component attached to the object
        private Animator m_Animator;

        private void Start()
        {
            m_Animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            // OnEnable runs before Start, so on the first enable m_Animator is still null and the
            // rebind is skipped; later enables rebind.
            if (m_Animator != null)
            {
                m_Animator.Rebind();
            }
        }

        public void Zoom(bool isZoom)
        {
            m_Animator.SetBool(HashID.zoom, isZoom);
        }

        public void Reload(bool isReload)
        {
            m_Animator.SetBool(HashID.reload, isReload);
        }

        public void Fire(bool isFire)
        {
            m_Animator.SetBool(HashID.fire, isFire);
        }

        public void OnAnimationCompleted(int animationType)
        {
            switch(animationType)
            {
                // Event code 1 marks the gun active and code 4 tells the gun its reload finished;
                // any other code does nothing.
                case 1:
                    ActivateWeapon(true);
                    break;

                case 4:
                    m_Gun.ReloadCompleted();
                    break;
            }
        }

        public void ResetReload()
        {
            m_Animator.ResetTrigger(HashID.reload);
        }

        private void RefillAmmo()
        {
            m_Gun.RefillAmmo();
        }

        private void ReloadGun()
        {
            m_Gun.Reload();
        }

        private void Update()
        {
            switch (m_WeaponCategory)
            {
                // Throwable and None leave the animator parameters untouched.
                case WeaponCategory.Throwable:
                    break;

                case WeaponCategory.None:
                    break;

                case WeaponCategory.Gun:
                case WeaponCategory.Rifle:
                    Fire(m_Gun.isFiring);
                    Reload(m_Gun.isReloading);
                    Zoom(m_Gun.isZooming);
                    break;
            }
        }

        /// <summary>
        /// Activates or deactivates the gun
        /// </summary>
        /// <param name="isActivate"></param>
        private void ActivateWeapon(bool isActivate)
        {
            m_Gun.isActive = isActivate;
        }

        public override void OnGameOver()
        {
            //Reload the animator
            m_Animator.Rebind();
        }
    }
}
