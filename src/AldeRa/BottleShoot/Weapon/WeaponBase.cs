/*
 * Base component whose virtual game-over and respawn hooks do nothing unless a subclass overrides
 * them.
 */
using UnityEngine;

namespace AldeRa.BottleShoot.Weapon
{
    public class WeaponBase : MonoBehaviour
    {
        public virtual void OnGameOver()
        {
        }

        public virtual void OnRespawn()
        {
        }
    }
}
