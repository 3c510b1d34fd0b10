using AldeRa.BottleShoot.System;
using UnityEngine;
namespace AldeRa.BottleShoot.Player
{
    /// <summary>
    /// Player hands: handles zoom input, turns hand renderers on and off through the static Gun
    /// events, and passes game over and respawn on to the gun and HUD.
    /// </summary>
    public class PlayerHand : PlayerBase
    {
        private PlayerAnimator m_PlayerAnimator;

        //Weapon HUD
        [SerializeField]
        private Weapon.WeaponHUD m_WeaponHUD;

        private Renderer[] m_HandRendererArray;

        private void Awake()
        {
            //Get Components
            m_PlayerAnimator = GetComponent<PlayerAnimator>();
            // Collected once. Children that are inactive at Awake, or added later, are never
            // toggled.
            m_HandRendererArray = GetComponentsInChildren<Renderer>();

            // Copies the serialized category onto the HUD once, at Awake.
            m_WeaponHUD.weaponCategory = m_WeaponCategory;
        }

        /// <summary>
        /// Static events are subscribed here and removed in OnDisable so a disabled hand is not
        /// called.
        /// </summary>
        private void OnEnable()
        {
            //Subscribe to zoom events
            Weapon.Gun.OnZoom += OnZoom;

            //Subscribe to enable mesh renderer event
            Weapon.Gun.EnableMeshRenderer += EnableMeshRenderer;

            // Reactivates the gun if it was left inactive, so the gun is live whenever the hands
            // are.
            if (!m_Gun.gameObject.activeSelf)
            {
                m_Gun.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            //Unsubscribe to zoom events
            Weapon.Gun.OnZoom -= OnZoom;

            //Unsubscribe to enable mesh renderer event
            Weapon.Gun.EnableMeshRenderer -= EnableMeshRenderer;
        }


        public override void OnZoom()
        {
            // Zoom input is ignored while reloading. The HUD reads isZooming after Zoom() so it
            // shows the new state.
            if (!m_Gun.isReloading)
            {
                m_Gun.Zoom();
                m_WeaponHUD.Zoom(m_Gun.isZooming);
            }
        }

        /// <summary>
        /// Enables the mesh renderer of weapon activated
        /// </summary>
        /// <param name="isEnable"></param>
        public void EnableMeshRenderer(bool isEnable)
        {
            // Toggles every renderer collected in Awake, including those on this object itself.
            for(int i = 0; i < m_HandRendererArray.Length; ++i)
            {
                m_HandRendererArray[i].enabled = isEnable;
            }
        }

        /// <summary>
        /// Reset all the stats as the player loses the game
        /// </summary>
        public override void OnGameOver()
        {
            //Reset Gun
            m_Gun.OnGameOver();

            //Reset weapon HUD
            m_WeaponHUD.OnGameOver();

            //Reset animator
            m_PlayerAnimator.OnGameOver();
        }

        /// <summary>
        /// Function to reset from gameover
        /// </summary>
        public override void OnRespawn()
        {
            //Call the gun script
            m_Gun.OnRespawn();

            //Call the Weapon HUD script
            m_WeaponHUD.OnRespawn();
        }
    }
}
