/*
 * Holds the scene's PlayerHand reference and exposes it read-only to other scripts.
 */
using UnityEngine;

namespace AldeRa.BottleShoot.Player
{
    public class PlayerController : MonoBehaviour
    {
        //Reference to the PlayerHand script
        [SerializeField]
        private PlayerHand m_playerHand;

        public PlayerHand PlayerHand
        { 
            get { return m_playerHand; }
        }
    }
}
