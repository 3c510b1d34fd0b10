using UnityEngine;

namespace AldeRa.BottleShoot.Objects
{
    /// <summary>
    /// Replaces the object with its shattered copy, whose ShatterMesh pushes the fragments apart.
    /// </summary>
    public class MeshExploder : MonoBehaviour
    {
        /// <summary>
        /// The shattered copy of the object, with a collider and Rigidbody on each fragment
        /// </summary>
        [SerializeField]
        private ShatterMesh m_ShatteredPrefab;

        /// <summary>
        /// Spawns the shattered copy at the object's place. Needs nothing of the object being active, as it
        /// is called right after the object is deactivated.
        /// </summary>
        public void Explode()
        {
            m_ShatteredPrefab.Spawn(transform.position, transform.rotation);
        }
    }
}
