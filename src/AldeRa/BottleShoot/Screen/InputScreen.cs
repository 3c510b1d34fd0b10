using AldeRa.BottleShoot.UI;
using AldeRa.BottleShoot.Weapon;
using UnityEngine;
using UnityEngine.UI;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    /// <summary>
    /// The screen of a running round: score, ammo, time, crosshair and scope, with the pause and reload
    /// buttons. The fire and zoom buttons call GameManager directly.
    /// </summary>
    public class InputScreen : ScreenBase
    {
        [SerializeField] private CrossHair m_CrossHair = null;
        [SerializeField] private GameObject m_Scope = null;
        [SerializeField] private Text m_Score = null;
        [SerializeField] private Text m_Ammo = null;
        [SerializeField] private Text m_Time = null;

        public CrossHair CrossHair
        {
            get { return m_CrossHair; }
        }

        protected override void OnEnable()
        {
            GameManager.UpdateScoreUI += UpdateScoreText;
            UIManager.OnStartGame += OnStartGame;
            Gun.UpdateBulletUI += UpdateAmmoText;
            Gun.UpdateZoomUI += UpdateZoomUI;
            UpdateScoreText(GameManager.Instance.Score);
        }

        private void OnDisable()
        {
            GameManager.UpdateScoreUI -= UpdateScoreText;
            UIManager.OnStartGame -= OnStartGame;
            Gun.UpdateBulletUI -= UpdateAmmoText;
            Gun.UpdateZoomUI -= UpdateZoomUI;
        }

        private void Update()
        {
            m_Time.text = GameManager.Instance.TimeString;
        }

        public void UpdateAmmoText(int ammo)
        {
            m_Ammo.text = ammo.ToString();
        }

        private void UpdateScoreText(float score)
        {
            m_Score.text = score.ToString();
        }

        /// <summary>
        /// The screen opens before GameManager.StartGame resets the score, so it shows the score again once the
        /// round has started.
        /// </summary>
        private void OnStartGame()
        {
            UpdateScoreText(GameManager.Instance.Score);
        }

        /// <summary>
        /// A UIScope gun shows the scope instead of the crosshair while zoomed.
        /// </summary>
        private void UpdateZoomUI(bool isUnzoomed, ZoomType zoomType)
        {
            if (zoomType == ZoomType.UIScope)
            {
                m_Scope.SetActive(!isUnzoomed);
                m_CrossHair.Enable(isUnzoomed);
            }
        }

        public void OnPauseClick()
        {
            OnToggleScreen(ScreenType.Pause, true, 0f);
        }

        public void OnReloadClick()
        {
            GameManager.Instance.PlayerHand.OnReload();
        }
    }
}
