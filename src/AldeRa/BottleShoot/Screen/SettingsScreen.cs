/*
 * Settings screen that shows sound and music as ON/OFF labels and a sensitivity slider, all bound
 * to the player's data. Each toggle flips its stored flag, has the sound manager apply it, then
 * refreshes its label. The slider writes straight into the data, and SaveData runs when the back
 * button closes the screen.
 */
using AldeRa.BottleShoot.System;
using UnityEngine;
using UnityEngine.UI;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Screen
{
    public class SettingsScreen : ScreenBase
    {
        [SerializeField] private SoundManager m_SoundManager = null;
        [SerializeField] private Text m_Sound = null;
        [SerializeField] private Text m_Music = null;
        [SerializeField] private Slider m_SensitivitySlider = null;

        #region Overridden Methods
        /// <summary>
        /// Labels and slider are reloaded from player data each time the screen is shown, so they
        /// match the stored values.
        /// </summary>
        protected override void OnEnable()
        {
            SetSoundUI();
            SetMusicUI();
            m_SensitivitySlider.value = PlayerManager.Instance.playerData.sensitivity;
        }
        #endregion

        #region Private Methods
        public void OnSoundClick()
        {
            // The flag is flipped first, then SetSound is called and the label is redrawn from the
            // flipped value.
            PlayerManager.Instance.playerData.isSoundOn = !PlayerManager.Instance.playerData.isSoundOn;
            m_SoundManager.SetSound();
            SetSoundUI();
        }

        public void OnMusicClick()
        {
            PlayerManager.Instance.playerData.isMusicOn = !PlayerManager.Instance.playerData.isMusicOn;
            m_SoundManager.SetMusic();
            SetMusicUI();
        }

        public void OnSensitivityChanged()
        {
            PlayerManager.Instance.playerData.sensitivity = m_SensitivitySlider.value;
        }

        public void OnBackButtonClick()
        {
            // Saving comes after closing, so every toggle and slider change made while the screen
            // was open is written in one call.
            OnToggleScreen(ScreenType.Settings, false, 0f);
            PlayerManager.Instance.SaveData();
        }

        private void SetSoundUI()
        {
            if(PlayerManager.Instance.playerData.isSoundOn)
            {
                m_Sound.text = "ON";
            }
            else
            {
                m_Sound.text = "OFF";
            }
        }

        private void SetMusicUI()
        {
            if (PlayerManager.Instance.playerData.isMusicOn)
            {
                m_Music.text = "ON";
            }
            else
            {
                m_Music.text = "OFF";
            }
        }

        #endregion
    }
}
