/*
 * Keeps an AudioSource's volume equal to master volume times the category volume for its AudioType
 * times a per-call scale. Settings are pulled from GameApp.data when the component is enabled or
 * started, and global events push later changes. Music and SFX components subscribe only to their
 * own category event, while any other type uses the master volume alone. For example, master 0.8,
 * SFX 0.5 and scale 1 give a source volume of 0.4.
 */
using UnityEngine;

namespace ObmeRix.Audio
{
    /// <summary>
    /// Volume에 대한 실시간 데이터 갱신용 컴포넌트
    /// </summary>
    public class RefreshVolume : XBehaviour
    {
        public AudioTypes AudioType;
        public AudioSource Source;

        /// <summary>
        /// All three factors start at 1, so a factor that is never loaded leaves the product
        /// unchanged.
        /// </summary>
        private float m_masterVolume = 1;
        private float m_audioVolume = 1;
        private float m_volumeScale = 1;

        protected override void OnEnabled()
        {
            base.OnEnabled();
            LoadVolumes();
        }

        protected override void OnStart()
        {
            base.OnStart();
            LoadVolumes();
        }

        /// <summary>
        /// The category event that gets subscribed depends on AudioType at registration. AudioType
        /// must still be the same when UnregisterGlobalEvent runs, so that the matching handler is
        /// removed.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent<float>.Register(GlobalEventType.MASTER_VOLUME_CHANGED, OnMasterVolumeChanged);

            if (AudioType == AudioTypes.Music)
            {
                GlobalEvent<float>.Register(GlobalEventType.MUSIC_VOLUME_CHANGED, OnMusicVolumeChanged);
            }
            else if (AudioType == AudioTypes.SFX)
            {
                GlobalEvent<float>.Register(GlobalEventType.SFX_VOLUME_CHANGED, OnSFXVolumeChanged);
            }

        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent<float>.Unregister(GlobalEventType.MASTER_VOLUME_CHANGED, OnMasterVolumeChanged);

            if (AudioType == AudioTypes.Music)
            {
                GlobalEvent<float>.Unregister(GlobalEventType.MUSIC_VOLUME_CHANGED, OnMusicVolumeChanged);
            }
            else if (AudioType == AudioTypes.SFX)
            {
                GlobalEvent<float>.Unregister(GlobalEventType.SFX_VOLUME_CHANGED, OnSFXVolumeChanged);
            }
        }

        private void LoadVolumes()
        {
            bool isChanged = false;
            // Without GameApp.data nothing is read, and the cached factors stay as they are.
            if (GameApp.data != null)
            {
                float volume = GameApp.data.setting.MasterVolume;
                // Mathf.Approximately ignores tiny float differences. The volume is written only
                // when a loaded value differs from its cached one, so a scale change alone never
                // triggers a write here.
                if (Mathf.Approximately(volume, m_masterVolume) == false)
                {
                    m_masterVolume = volume;
                    isChanged = true;
                }

                // Types other than Music and SFX read no category volume and leave m_audioVolume
                // as cached.
                switch (AudioType)
                {
                    case AudioTypes.Music:
                        {
                            volume = GameApp.data.setting.MusicVolume;
                            if (Mathf.Approximately(volume, m_audioVolume) == false)
                            {
                                m_audioVolume = volume;
                                isChanged = true;
                            }
                        }
                        break;

                    case AudioTypes.SFX:
                        {
                            volume = GameApp.data.setting.SfxVolume;
                            if (Mathf.Approximately(volume, m_audioVolume) == false)
                            {
                                m_audioVolume = volume;
                                isChanged = true;
                            }
                        }
                        break;
                }
            }

            if (isChanged && Source != null)
            {
                Source.volume = m_masterVolume * m_audioVolume * m_volumeScale;
            }
        }

        /// <summary>
        /// Called by AudioObject on every play. It writes the volume at once because LoadVolumes
        /// ignores scale changes; for example, scale 0.5 with master 1 and music 0.6 gives 0.3.
        /// </summary>
        public void SetVolumeScale(float volumeScale)
        {
            m_volumeScale = volumeScale;

            if (Source != null)
            {
                Source.volume = m_masterVolume * m_audioVolume * m_volumeScale;
            }
        }

        private void OnMasterVolumeChanged(float masterVolume)
        {
            m_masterVolume = masterVolume;

            if (Source != null)
            {
                Source.volume = m_masterVolume * m_audioVolume * m_volumeScale;
            }
        }

        private void OnMusicVolumeChanged(float volume)
        {
            // The type is checked again, so an event that arrives after AudioType has changed does
            // not overwrite the category volume.
            if (AudioType == AudioTypes.Music)
            {
                m_audioVolume = volume;

                if (Source != null)
                {
                    Source.volume = m_masterVolume * m_audioVolume * m_volumeScale;
                }
            }
        }

        private void OnSFXVolumeChanged(float volume)
        {
            if (AudioType == AudioTypes.SFX)
            {
                m_audioVolume = volume;

                if (Source != null)
                {
                    Source.volume = m_masterVolume * m_audioVolume * m_volumeScale;
                }
            }
        }
    }
}
