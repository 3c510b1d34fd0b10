/*
 * Drives a hitscan gun from its scriptable data. Update advances a shot timer and fires while
 * StartFire's flag holds. It also eases camera recoil and accuracy back. LateUpdate eases the hand
 * and camera FOV toward the zoom state. A shot passes the timer, fire-permission, reload and ammo
 * checks, then casts a spread ray from the main camera. It raises the static OnHit with any hit,
 * then shows muzzle flash, kicks the camera, plays audio and spawns a pooled shell. Reload blocks
 * firing until ReloadCompleted is called. Zoom toggles FOV and spread and blocks firing briefly
 * through a coroutine.
 */
using AldeRa.BottleShoot.Scriptable;
using System;
using System.Collections;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Weapon
{
    [RequireComponent(typeof(AudioSource))]
    public class Gun : WeaponBase
    {
        private Transform m_RayTransform;
        /// <summary>
        /// Seconds since the last shot, compared against m_ActualROF, the minimum interval between
        /// shots.
        /// </summary>
        private float m_FireTime;
        private float m_ActualROF;

        [HideInInspector]
        public bool isFiring;
        [HideInInspector]
        public bool isReloading;
        [HideInInspector]
        public bool isZooming;
        [HideInInspector]
        public bool isActive;

        [SerializeField]
        private GunScriptableData m_GunScriptable;

        private Camera m_PlayerCamera;

        //Hand Submachine gun transform
        public Transform handTransform;
        private bool m_IsGunFired;
        private bool m_CanFire;
        [SerializeField]
        private bool m_CanRecoil;
        private float m_CurrentAccuracy;
        private float m_AccuracyVary;

        [SerializeField]
        private GameObject m_MuzzleFLash;

        [SerializeField]
        private Transform m_BulletShellSpawn;
        [SerializeField]
        private GameObject m_BulletShell;

        [SerializeField]
        private Transform m_BulletSpawn;

        private bool m_InfiniteAmmo;
        private int m_CurrentAmmo;

        [SerializeField]
        private Transform m_ZoomInTransform;
        [SerializeField]
        private Transform m_ZoomOutTransform;

        private float m_CameraOriginalFOV;
        private float m_CurrentCameraFOV;

        private AudioSource m_AudioSource;

        [SerializeField]
        private AudioClip m_FireClip;
        [SerializeField]
        private AudioClip m_WeaponPickClip;
        [SerializeField]
        private AudioClip m_DryFireClip;
        [SerializeField]
        private AudioClip m_ReloadClip;

        public Transform BulletSpawn
        {
            get
            {
                return m_BulletSpawn;
            }
        }

        /// <summary>
        /// These events are static, so each subscriber hears from every Gun instance at once.
        /// </summary>
        public static event Action OnZoom;
        public static event Action<bool, ZoomType> UpdateZoomUI;
        public static event Action<bool> EnableMeshRenderer;

        public static event Action<RaycastHit> OnHit;
        public static event Action<int> UpdateBulletUI;

        private void OnEnable()
        {
            // Awake runs before the first OnEnable, so the audio source is already cached when the
            // pick-up sound plays.
            PlayAudio(WeaponAction.TakeWeapon);
        }

        private void OnDisable()
        {
            isFiring = false;
            isZooming = false;
            m_IsGunFired = false;
            m_CurrentCameraFOV = m_CameraOriginalFOV;
            // Zoom state is reset here directly rather than through Zoom, so no zoom UI events are
            // raised on disable.
            m_AccuracyVary = (100f - m_GunScriptable.Accuracy) / 1000f;
        }

        private void Awake()
        {
            // Order matters: SetWeaponProperties reads the camera from m_RayTransform, which this
            // call sets.
            SetRayTransform();
            SetWeaponProperties();
        }

        private void SetRayTransform()
        {
            // Requires an object tagged MainCamera; without one the lookup yields nothing and
            // .transform throws.
            m_RayTransform = GameObject.FindGameObjectWithTag(Tag.MAIN_CAMERA).transform;
        }

        private void SetWeaponProperties()
        {
            m_AudioSource = GetComponent<AudioSource>();
            // RateOfFire divided by 5 is used as shots per second, capped at 20. RateOfFire 50
            // gives 10, so a 0.1 s interval; 300 gives 60, capped to 0.05 s. A RateOfFire of 0
            // makes the interval infinite, so the gun never fires.
            float calculatedROF = m_GunScriptable.RateOfFire / 5f;
            if (calculatedROF < 20)
            {
                m_ActualROF = 1 / calculatedROF;
            }
            else
            {
                m_ActualROF = (1 / 20f);
            }
            // Spread radius for RaycastWeapon: accuracy 80 gives 0.02, accuracy 100 gives none.
            m_AccuracyVary = (100f - m_GunScriptable.Accuracy) / 1000f;
            m_CurrentAccuracy = m_GunScriptable.Accuracy;
            // An automatic gun starts with an empty timer, so its first shot waits one interval;
            // other types start ready to fire at once.
            if (m_GunScriptable.GunFireType == GunFireType.Automatic)
            {
                m_FireTime = 0;
            }
            else
            {
                m_FireTime = m_ActualROF;
            }
            m_PlayerCamera = m_RayTransform.GetComponent<Camera>();
            m_CameraOriginalFOV = m_PlayerCamera.fieldOfView;
            m_CurrentCameraFOV = m_CameraOriginalFOV;
        }

        public void SetAmmoCount()
        {
            m_InfiniteAmmo = LevelManager.Instance.GetCurrentRound().infiniteBullets;
            // Adds the round's bullets to what is left rather than replacing it. This path reports
            // through GameManager, not the UpdateBulletUI event.
            m_CurrentAmmo += LevelManager.Instance.GetCurrentRound().bullets;
            GameManager.Instance.UpdateAmmoUI(m_CurrentAmmo);
        }

        public void SetAmmo(int ammo)
        {
            m_CurrentAmmo += ammo;
            UpdateBulletUI?.Invoke(m_CurrentAmmo);
        }

        public void Update()
        {
            // The timer grows every frame, firing or not, so a gun left idle is ready as soon as
            // fire starts.
            m_FireTime += Time.deltaTime;
            if(m_IsGunFired)
            {
                Fire();
            }
            Recoil();
            // Eases accuracy back toward base: with AccuracyRecoverRate 2 at 60 fps, about 3.3% of
            // the gap is recovered per frame.
            m_CurrentAccuracy = Mathf.Lerp(m_CurrentAccuracy, m_GunScriptable.Accuracy, m_GunScriptable.AccuracyRecoverRate * Time.deltaTime );
            KeyBoardControl();
        }

        public void LateUpdate()
        {
            UpdateZoom();
        }

        private void KeyBoardControl()
        {
            // Left Control acts as the fire button by routing through GameManager, the same path
            // as other fire input.
            if(Input.GetKeyDown(KeyCode.LeftControl))
            {
                GameManager.Instance.OnFireDown();
            }
            else if(Input.GetKeyUp(KeyCode.LeftControl))
            {
                GameManager.Instance.OnFireUp();
            }
        }

        public void Fire()
        {
            // For semi-automatic guns isFiring is cleared on every call, so it stays true only in
            // a frame that actually shot.
            if(m_GunScriptable.GunFireType == GunFireType.SemiAutomatic)
            {
                isFiring = false;
            }
            if (m_FireTime >= m_ActualROF && m_CanFire && !isReloading)
            {
                // The timer resets even when ammo is zero, and an empty gun then does nothing; no
                // dry-fire sound plays here.
                m_FireTime = 0;
                if (m_CurrentAmmo > 0)
                {
                    isFiring = true;
                    if (m_GunScriptable.GunFireType == GunFireType.SemiAutomatic)
                    {
                        // A semi-automatic gun can't fire again until StartFire sets m_CanFire
                        // back to true.
                        m_CanFire = false;
                    }
                    // With infinite ammo the count isn't spent, but it must still be above zero to
                    // pass the check above.
                    if(!m_InfiniteAmmo)
                    {
                        m_CurrentAmmo--;
                        UpdateBulletUI?.Invoke(m_CurrentAmmo);
                    }
                    RaycastWeapon();
                    ShowMuzzleEffect();
                    CalculateRecoil();
                    PlayAudio(WeaponAction.Fire);
                    SpawnBulletShell();
                }
            }
        }

        public void RaycastWeapon()
        {
            Vector3 direction = m_RayTransform.forward;
            // Adds a random vector of length at most m_AccuracyVary to the forward unit vector. At
            // 0.02 the shot strays by up to about 1.1 degrees; when zoomed the vary is 0 and the
            // ray goes straight.
            Vector3 newDirection = UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(-m_AccuracyVary, m_AccuracyVary);
            direction += newDirection;

            // Each shot lowers current accuracy, floored at 0. GetAccuracyLoss exposes this drop
            // to the crosshair.
            m_CurrentAccuracy -= m_GunScriptable.AccuracyDropPerShot;
            if (m_CurrentAccuracy <= 0)
            {
                m_CurrentAccuracy = 0;
            }
            ApplyDamage(direction);
        }

        private void ShowMuzzleEffect()
        {
            if (!isZooming && m_MuzzleFLash != null)
            {
                m_MuzzleFLash.SetActive(true);
            }
        }

        private void SpawnBulletShell()
        {
            // Shells and muzzle flash are skipped while zoomed.
            if (!isZooming)
            {
                // Uses the GameObject Spawn extension, so shells come from the object pool rather
                // than being instantiated fresh.
                m_BulletShell.Spawn(m_BulletShellSpawn.position, m_BulletShellSpawn.rotation);
            }
        }

        private void Recoil()
        {
            if (m_CanRecoil)
            {
                // Each frame eases the camera's local rotation back to identity after
                // CalculateRecoil's kick. While m_CanRecoil is set, any other local rotation on
                // that camera is pulled to zero too.
                m_RayTransform.localRotation = Quaternion.Lerp(m_RayTransform.localRotation, Quaternion.identity, Time.deltaTime * m_GunScriptable.RecoilSmoothTime);
            }
        }

        private void UpdateZoom()
        {
            // Without a hand transform the method returns before the FOV line, so such a gun never
            // eases the camera FOV.
            if (handTransform == null)
            {
                return;
            }
            if (isZooming)
            {
                handTransform.position = Vector3.Lerp(handTransform.position, m_ZoomInTransform.position, m_GunScriptable.ZoomSpeed * Time.deltaTime);
            }
            else
            {
                handTransform.position = Vector3.Lerp(handTransform.position, m_ZoomOutTransform.position, m_GunScriptable.ZoomSpeed * Time.deltaTime);
            }
            m_PlayerCamera.fieldOfView = Mathf.Lerp(m_PlayerCamera.fieldOfView, m_CurrentCameraFOV, m_GunScriptable.ZoomSpeed * Time.deltaTime);
        }

        public void RefillAmmo()
        {
            SetAmmoCount();
        }

        private void ApplyDamage(Vector3 direction)
        {

            // The ray starts at the camera and reaches at most Range. Only a hit is reported,
            // through OnHit; damage is left to subscribers.
            if(Physics.Raycast(new Ray(m_RayTransform.position, direction), out RaycastHit hit, m_GunScriptable.Range))
            {
                OnHit?.Invoke(hit);
            }
        }

        private float GetDamage(float hitDistance)
        {
            // Damage is flat up to Range and zero beyond it, with no falloff.
            if (hitDistance > m_GunScriptable.Range)
            {
                return 0;
            }
            return m_GunScriptable.Damage;
        }

        private void CalculateRecoil()
        {
            if (m_CanRecoil)
            {
                // The kick is set at once, not blended. With CameraShake 3, the x angle is within
                // ±3° and the y angle is between 1° and 1.5°.
                float recoilX = UnityEngine.Random.Range(-m_GunScriptable.CameraShake, m_GunScriptable.CameraShake);
                float recoilY = UnityEngine.Random.Range(m_GunScriptable.CameraShake / 3f, m_GunScriptable.CameraShake / 2f);
                m_RayTransform.localRotation = Quaternion.Euler(recoilX, recoilY, 0);
            }
        }

        public void ReloadCompleted()
        {
            m_CanFire = true;
            isReloading = false;
        }

        public void StartFire()
        {
            m_IsGunFired = true;
            // Re-arms m_CanFire, which is what lets a semi-automatic gun fire again; a reload
            // still blocks shots until ReloadCompleted.
            m_CanFire = true;
        }

        public void StopFire()
        {
            m_IsGunFired = false;
            m_CanFire = false;
            isFiring = false;
        }

        public void Reload()
        {
            // A second Reload while one is in progress is ignored. A zoomed gun raises OnZoom so
            // listeners can react, but isZooming itself is not changed here.
            if (!isReloading)
            {
                if (isZooming)
                {
                    OnZoom?.Invoke();
                }

                m_FireTime = 0;
                isFiring = false;
                m_CanFire = false;
                isReloading = true;
                PlayAudio(WeaponAction.Reload);
            }
        }

        public void Zoom()
        {
            // Ignored unless the gun is flagged active and its object is active in the scene,
            // since a coroutine cannot start on an inactive object.
            if (isActive && gameObject.activeInHierarchy)
            {
                isZooming = !isZooming;
                if (isZooming)
                {
                    m_CurrentCameraFOV = m_GunScriptable.ZoomFOV;
                    m_AccuracyVary = 0;
                }
                else
                {
                    m_CurrentCameraFOV = m_CameraOriginalFOV;
                    m_AccuracyVary = (100f - m_GunScriptable.Accuracy) / 1000f;
                }
                StartCoroutine(WaitAndEnableFire());
            }
        }

        private IEnumerator WaitAndEnableFire()
        {
            // Firing stays blocked for the whole zoom transition.
            m_CanFire = false;

            if(UpdateZoomUI != null)
            {
                switch(m_GunScriptable.ZoomType)
                {
                    case ZoomType.UIScope:
                        // The mesh-renderer event is only sent for UI scopes, and only when
                        // UpdateZoomUI has subscribers. Both pass the negation of the new zoom
                        // flag.
                        EnableMeshRenderer?.Invoke(!isZooming);
                        break;
                    default:
                        break;
                }

                UpdateZoomUI(!isZooming, m_GunScriptable.ZoomType);
            }

            // ZoomSpeed 4 blocks fire for 0.25 s; a ZoomSpeed of 0 makes the wait infinite, so
            // firing stays blocked.
            yield return new WaitForSeconds(1f / m_GunScriptable.ZoomSpeed);
            m_CanFire = true;
        }

        public void PlayAudio(WeaponAction weaponAction)
        {
            // A missing source or clip means silence. PlayOneShot lets rapid shots overlap rather
            // than cut each other off.
            if(m_AudioSource != null)
            {
                switch(weaponAction)
                {
                    case WeaponAction.TakeWeapon:
                        if(m_WeaponPickClip != null)
                        {
                            m_AudioSource.PlayOneShot(m_WeaponPickClip);
                        }
                        break;
                    case WeaponAction.Fire:
                        if(m_FireClip != null)
                        {
                            m_AudioSource.PlayOneShot(m_FireClip);
                        }
                        break;
                    case WeaponAction.Reload:
                        if(m_ReloadClip != null)
                        {
                            m_AudioSource.PlayOneShot(m_ReloadClip);
                        }
                        break;
                    case WeaponAction.DryFire:
                        if(m_DryFireClip != null)
                        {
                            m_AudioSource.PlayOneShot(m_DryFireClip);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public override void OnRespawn()
        {
            SetAmmoCount();
        }

        public override void OnGameOver()
        {
            // Zoom is called before isActive is cleared, because Zoom does nothing once the gun is
            // inactive; this unwinds FOV and UI through the normal path.
            if(isZooming)
            {
                Zoom();
            }
            isFiring = false;
            isReloading = false;
            isZooming = false;
            isActive = false;
        }

        public float GetInitialAccuracy()
        {
            return m_GunScriptable.Accuracy;
        }

        public float GetAccuracyLoss()
        {
            // With Accuracy 80 and current accuracy 65 this returns 15, which WeaponHUD passes to
            // the crosshair.
            return m_GunScriptable.Accuracy - m_CurrentAccuracy;
        }

        public int GetCurrentAmmo()
        {
            return m_CurrentAmmo;
        }
    }
}
