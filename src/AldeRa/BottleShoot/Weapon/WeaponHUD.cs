/*
 * Connects a gun to the shared crosshair held by GameManager. Start shows the crosshair and sizes
 * it from the gun's base accuracy. Each frame, for pistols and rifles with m_UpdateCrossHair set,
 * it passes the gun's accuracy loss to resize it. Zoom, game-over and respawn are forwarded to the
 * crosshair.
 */
using AldeRa.BottleShoot.UI;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Weapon
{
    public class WeaponHUD : WeaponBase
    {
        [SerializeField]
        private Gun m_Gun;

        [HideInInspector]
        public WeaponCategory weaponCategory;

        private CrossHair m_CrossHair;

        [SerializeField]
        private bool m_UpdateCrossHair;

        private void Start()
        {
            m_CrossHair = GameManager.Instance.CrossHair;
            m_CrossHair.gameObject.SetActive(true);
            m_CrossHair.SetInitialCrossHairSize(m_Gun.GetInitialAccuracy());
        }

        private void Update()
        {
            // Other weapon categories leave the crosshair at whatever size it last had.
            if(weaponCategory == WeaponCategory.Pistol || weaponCategory == WeaponCategory.Rifle )
            {
                if(m_UpdateCrossHair)
                {
                    m_CrossHair.UpdateCrossHairSize(m_Gun.GetAccuracyLoss());
                }
            }
        }

        public void Zoom(bool isZoom)
        {
            m_CrossHair.SetZoom(isZoom);
        }

        public override void OnGameOver()
        {
            m_CrossHair.Enable(false);
        }

        public override void OnRespawn()
        {
            m_CrossHair.Enable(true);
        }
    }
}
