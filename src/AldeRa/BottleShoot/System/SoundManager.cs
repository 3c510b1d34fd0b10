using UnityEngine;

namespace AldeRa.BottleShoot.System
{
    /// <summary>
    /// Applies the player's sound and music settings. Sound effects follow the listener volume, while the
    /// music source ignores it and is muted on its own, so each can be off while the other plays.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        [SerializeField] private AudioSource m_MusicSource = null;

        /// <summary>
        /// Applies the saved settings before any other script starts playing sounds.
        /// </summary>
        private void Awake()
        {
            m_MusicSource.ignoreListenerVolume = true;
            SetSound();
            SetMusic();
        }

        public void SetSound()
        {
            AudioListener.volume = PlayerManager.Instance.playerData.isSoundOn ? 1f : 0f;
        }

        /// <summary>
        /// Mutes or unmutes the music, starting it the first time it is heard.
        /// </summary>
        public void SetMusic()
        {
            m_MusicSource.mute = !PlayerManager.Instance.playerData.isMusicOn;
            if (!m_MusicSource.mute && !m_MusicSource.isPlaying)
            {
                m_MusicSource.Play();
            }
        }
    }
}
