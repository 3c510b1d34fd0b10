using System.Collections.Generic;
using UnityEngine;

namespace AldeRa.BottleShoot.Objects
{
    /// <summary>
    /// Pushes a shattered object's fragments outward each time it is enabled.
    /// </summary>
    public class ShatterMesh : MonoBehaviour
    {
        //Store the individual fragments
        private List<Collider> colliderList = new List<Collider>();

        /// <summary>
        /// Explosive force applied to the bottle on the explosive radius
        /// </summary>
        [SerializeField]
        private float m_Power;

        /// <summary>
        /// The explosion radius
        /// </summary>
        [SerializeField]
        private float m_Radius;

        /// <summary>
        /// Function stores all the fragments of the bottle and stores it in a list
        /// </summary>
        private void Awake()
        {
            // Runs once, so only direct children that have a collider when Awake runs are
            // collected. Deeper children are ignored.
            foreach (Transform childTransform in transform)
            {
                //If child transforms containes a collider
                if (childTransform.GetComponent<Collider>() != null)
                {
                    //Store all colliders in a list
                    colliderList.Add(childTransform.GetComponent<Collider>());
                }
            }
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the list is filled by then. Fragments without a
        /// Rigidbody are skipped.
        /// </summary>
        private void OnEnable()
        {
            //If the list has colliders
            if(colliderList.Count > 0)
            {
                // The force falls off with distance from this object's position and is zero beyond
                // m_Radius.
                foreach (Collider col in colliderList)
                {
                    //Get the rigidbody
                    Rigidbody body = col.GetComponent<Rigidbody>();

                    //If body is not null
                    if (body != null)
                    {
                        //Apply Force on the explosive radius and power
                        body.AddExplosionForce(m_Power, transform.position, m_Radius);
                    }
                }
            }
        }
    }
}
