/*
 * Activates one gun object from the array by index after turning all of them off. An out-of-range
 * index throws after every gun has already been disabled.
 */
using UnityEngine;

namespace AldeRa.BottleShoot.Weapon
{
    public class ToggleGuns : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_Guns;

        public void EnableGun(int gunIndex)
        {
            for (int i = 0; i < m_Guns.Length; i++)
            {
                m_Guns[i].SetActive(false);
            }
            m_Guns[gunIndex].SetActive(true);
        }
    }
}
