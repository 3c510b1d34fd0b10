using AldeRa.BottleShoot.System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Objects
{
    /// <summary>
    /// Shootable prop whose reaction to a hit depends on m_Type. A disable timer starts each time
    /// the object is enabled.
    /// </summary>
    public class Props : MonoBehaviour
    {
        /// <summary>
        /// Stores the type of the prop object
        /// </summary>
        [SerializeField]
        private Propstype m_Type;

        /// <summary>
        /// Stores the time after which the object should be destroyed or disabled
        /// </summary>
        [SerializeField]
        private float m_DisableTime;

        /// <summary>
        /// Gets the prop type
        /// </summary>
        public Propstype Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Invoke the DisableObject method to disable the game object
        /// </summary>
        private void OnEnable()
        {
            // The method is called by its name string, so renaming DisableObject breaks this
            // without a compile error. The timer restarts on every enable, so a reused object gets
            // a fresh lifetime.
            Invoke("DisableObject", m_DisableTime);
        }

        /// <summary>
        /// This functions is called when a prop is hit by an object
        /// </summary>
        public void OnHit()
        {
            // None, Target and Terrorist do nothing here. Bonus also adds a bonus point, and
            // Hostage ends the game.
            switch(m_Type)
            {
                case Propstype.None:
                    break;
                // The object is deactivated first and then exploded. GetComponent still finds the
                // MeshExploder on an inactive object.
                case Propstype.Bottle:
                    {
                        //Deactivate the collider and set active false
                        gameObject.SetActive(false);

                        //Enable Explosion
                        GetComponent<MeshExploder>().Explode();
                    }
                    break;
                case Propstype.Bonus:
                    {
                        //Deactivate the collider and set active false
                        gameObject.SetActive(false);

                        //Enable Explosion
                        GetComponent<MeshExploder>().Explode();

                        //Increase the bonus score
                        GameManager.Instance.bonusScore++;
                    }
                    break;
                // A balloon is not deactivated itself. It returns its parent to the pool, so the
                // balloon prop must sit directly under the pooled root.
                case Propstype.Balloon:
                    {
                        //Enable Explosion
                        GetComponent<MeshExploder>().Explode();

                        //Recycle Balloon
                        transform.parent.gameObject.Recycle();
                    }
                    break;
                case Propstype.Target:
                    break;
                // Same as a bottle, with no extra score.
                case Propstype.BullsEye:
                    {
                        //Deactivate the collider and set active false
                        gameObject.SetActive(false);

                        //Enable Explosion
                        GetComponent<MeshExploder>().Explode();
                    }
                    break;
                // No explosion and no sound change, only game over.
                case Propstype.Hostage:
                    {
                        //Game Over
                        GameManager.Instance.GameOver();
                    }
                    break;
                case Propstype.Terrorist:
                    break;
            }
        }

        /// <summary>
        /// Destroy the balloon game object after timer completes and objective is not reached
        /// </summary>
        private void DisableObject()
        {
            // Only balloons react when the timer ends. They go back to the pool unhit, and every
            // other type stays as it is.
            switch (m_Type)
            {
                case Propstype.None:
                    break;
                case Propstype.Bottle:
                    break;
                case Propstype.Balloon:
                    {
                        //Recycle Balloon
                        transform.parent.gameObject.Recycle();
                    }
                    break;
                case Propstype.BullsEye:
                    break;
                case Propstype.Target:
                    break;
            }
        }
    }
}
