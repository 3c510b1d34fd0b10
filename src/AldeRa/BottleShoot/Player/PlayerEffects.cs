using AldeRa.BottleShoot.System;
using AldeRa.BottleShoot.Weapon;
using UnityEngine;

namespace AldeRa.BottleShoot.Player
{
    /// <summary>
    /// Handles gun raycast hits by tag. Props score and play sounds, surfaces spawn pooled impact
    /// effects, and a last-shot hit on a prop or target can hand over to slow motion.
    /// </summary>
    public class PlayerEffects : MonoBehaviour
    {
        #region Constants
        /// <summary>
        /// These strings must match the project's tags exactly. A tag not listed here falls through
        /// the switch with no effect.
        /// </summary>
        [HideInInspector]
        public const string NONE_TAG = "Untagged";

        [HideInInspector]
        public const string PROP_TAG = "Props";

        [HideInInspector]
        public const string BONUS_TAG = "PropBonus";

        [HideInInspector]
        public const string CEMENT_TAG = "Cement";

        [HideInInspector]
        public const string WOOD_TAG = "Wood";

        [HideInInspector]
        public const string METAL_TAG = "Metal";

        [HideInInspector]
        public const string GROUND_TAG = "Ground";

        [HideInInspector]
        public const string FLAG_TAG = "PropTarget";

        #endregion

        #region Public Variables
        //Reference to Bullet Force
        [SerializeField]
        private BulletForce m_BulletForce;

        //Prefab for the objects we are hitting
        [SerializeField]
        private GameObject m_CementEffect;

        [SerializeField]
        private GameObject m_WoodEffect;

        [SerializeField]
        private GameObject m_MetalEffect;

        [SerializeField]
        private GameObject m_GroundEffect;

        //Sound Effects Fields
        //Reference to the AudioSource
        AudioSource m_AudioSource;

        //Sound Effects for object that it hit
        [SerializeField]
        private AudioClip m_BottleClip;

        [SerializeField]
        private AudioClip m_BalloonClip;

        [SerializeField]
        private AudioClip m_TargetHitClip;

        [SerializeField]
        private AudioClip m_objHitClip;

        #endregion

        #region Unity Methods
        /// <summary>
        /// Both events are static, so subscribing on enable and unsubscribing on disable keeps a
        /// disabled or destroyed instance from being called.
        /// </summary>
        private void OnEnable()
        {
            //Subscribe to hit event
            Gun.OnHit += OnHit;

            //Hit event
            BulletForce.OnBulletHit += PlaySound;
        }

        private void OnDisable()
        {
            //Unsubscribe from hit event
            Gun.OnHit -= OnHit;

            //UnSubscribe from hit event
            BulletForce.OnBulletHit -= PlaySound;
        }

        private void Start()
        {
            m_AudioSource = GetComponent<AudioSource>();
        }
        #endregion

        /// <summary>
        /// Functions checks what the raycast has hit.
        /// If it hits a props it performs certain actions.
        /// If it hits an object it perform another actions
        /// </summary>
        /// <param name="hit"></param>
        public void OnHit(RaycastHit hit)
        {
            // The tag is read from hit.transform, which is the Rigidbody's transform when the hit
            // collider has one.
            switch(hit.transform.tag)
            {
                case NONE_TAG:
                    break;

                // On the last shot with slow motion on, only the bullet force object is started
                // here. Props.OnHit, the sound and the score are not applied on this path.
                // Otherwise the object must carry a Props component.
                case PROP_TAG:

                    //If the last shot and is enabled
                    if(GameManager.Instance.IsLastShot() && LevelManager.Instance.GetCurrentLevel().slowMotion)
                    {
                        //Enable slow motion
                        EnableSlowMotion(hit.point);
                    }
                    else
                    {
                        //Activate all the functionalities
                        Objects.Props props = hit.transform.GetComponent<Objects.Props>();

                        //Call the onhit function
                        props.OnHit();

                        //Play hit sound
                        PlaySound(props.Type);

                        //Increase the score
                        GameManager.Instance.IncreaseScore();
                    }
                    break;

                // No sound or score here. The bonus point comes from Props.OnHit only when the
                // prop's type is Bonus.
                case BONUS_TAG:
                    //Destroy the object which was hit 
                    hit.transform.GetComponent<Objects.Props>().OnHit();
                    break;

                // TargetHit adds its own score, and the sound is always the Target clip, whatever
                // the prop type.
                case FLAG_TAG:

                    //If the last shot and is enabled
                    if (GameManager.Instance.IsLastShot() && LevelManager.Instance.GetCurrentLevel().slowMotion)
                    {
                        //Enable slow motion
                        EnableSlowMotion(hit.point);
                    }
                    else
                    {
                        hit.transform.GetComponent<Objects.TargetHit>().OnHit();
                        PlaySound(GameEnums.Propstype.Target);
                    }
                    break;

                // Every surface case spawns its pooled effect at the hit point and plays the same
                // generic hit clip.
                case CEMENT_TAG:
                    {
                        //Play Effects
                        ObjectPoolExtensions.Spawn(m_CementEffect, hit.point);

                        //Play hit sound
                        m_AudioSource.PlayOneShot(m_objHitClip);
                    }
                    break;

                case WOOD_TAG:
                    {
                        //Play Effects
                        ObjectPoolExtensions.Spawn(m_WoodEffect, hit.point);

                        //Play hit sound
                        m_AudioSource.PlayOneShot(m_objHitClip);
                    }
                    break;

                case METAL_TAG:
                    {
                        //Play Effects
                        ObjectPoolExtensions.Spawn(m_MetalEffect, hit.point);

                        //Play hit sound
                        m_AudioSource.PlayOneShot(m_objHitClip);
                    }
                    break;

                case GROUND_TAG:
                    {
                        //Play Effects
                        ObjectPoolExtensions.Spawn(m_GroundEffect, hit.point);

                        //Play hit sound
                        m_AudioSource.PlayOneShot(m_objHitClip);
                    }
                    break;
            }
        }

        /// <summary>
        /// hitPoint is assigned before activation so it is in place for anything the activation
        /// runs.
        /// </summary>
        private void EnableSlowMotion(Vector3 hitPoint)
        {
            m_BulletForce.hitPoint = hitPoint;

            //Activate the bulletForce object
            m_BulletForce.gameObject.SetActive(true);
        }

        /// <summary>
        /// Play audio for the hit object
        /// </summary>
        /// <param name="_propsType"></param>
        private void PlaySound(GameEnums.Propstype _propsType)
        {
            // Bonus shares the bottle clip. BullsEye, Target, Terrorist and Hostage share the
            // target clip. None plays nothing.
            switch (_propsType)
            {
                case GameEnums.Propstype.Balloon:
                    m_AudioSource.PlayOneShot(m_BalloonClip);
                    break;

                case GameEnums.Propstype.Bottle:

                    m_AudioSource.PlayOneShot(m_BottleClip);
                    break;

                case GameEnums.Propstype.Bonus:

                    m_AudioSource.PlayOneShot(m_BottleClip);
                    break;

                case GameEnums.Propstype.BullsEye:
                    m_AudioSource.PlayOneShot(m_TargetHitClip);
                    break;

                case GameEnums.Propstype.Target:
                    m_AudioSource.PlayOneShot(m_TargetHitClip);
                    break;

                case GameEnums.Propstype.Terrorist:
                    m_AudioSource.PlayOneShot(m_TargetHitClip);
                    break;

                case GameEnums.Propstype.Hostage:
                    m_AudioSource.PlayOneShot(m_TargetHitClip);
                    break;
            }
        }
    }
}
