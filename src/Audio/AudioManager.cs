using UnityEngine;

namespace ObmeRix.Audio
{
    /// <summary>
    /// Plays sound effects on pooled AudioObjects. A one-shot despawns itself when its clip ends;
    /// a loop plays until StopSFX. The volume of each object follows GameApp.data.setting (master
    /// × SFX) through its RefreshVolume.
    /// </summary>
    public static class AudioManager
    {
        private const string AudioObjectName = "AudioObject";

        /// <summary>
        /// Pool template, built once and kept inactive so it never plays itself.
        /// </summary>
        private static GameObject m_template;

        public static AudioObject PlaySFXOneShot(AudioClip clip)
        {
            return PlaySFXOneShot(clip, Vector3.zero);
        }

        public static AudioObject PlaySFXOneShot(AudioClip clip, Vector3 position)
        {
            // A missing clip (for example a failed ResourceManager.LoadClip) plays nothing.
            if (clip == null)
            {
                return null;
            }

            AudioObject audioObject = SpawnAudioObject(position);
            if (audioObject == null)
            {
                return null;
            }

            audioObject.PlayOneShot(clip);
            return audioObject;
        }

        public static AudioObject PlaySFXLoop(AudioClip clip)
        {
            return PlaySFXLoop(clip, Vector3.zero);
        }

        public static AudioObject PlaySFXLoop(AudioClip clip, Vector3 position)
        {
            if (clip == null)
            {
                return null;
            }

            AudioObject audioObject = SpawnAudioObject(position);
            if (audioObject == null)
            {
                return null;
            }

            audioObject.AudioType = AudioTypes.SFX;
            audioObject.PlayLoop(clip);
            return audioObject;
        }

        /// <summary>
        /// Stops the clip and returns the object to the pool. Loops only end here.
        /// </summary>
        public static void StopSFX(AudioObject audioObject)
        {
            if (audioObject == null)
            {
                return;
            }

            audioObject.Stop();
            audioObject.Despawn();
        }

        private static AudioObject SpawnAudioObject(Vector3 position)
        {
            GameObject clone = ResourceManager.Instantiate(GetTemplate(), position);
            if (clone == null)
            {
                return null;
            }

            if (!clone.activeSelf)
            {
                clone.SetActive(true);
            }

            AudioObject audioObject = clone.GetComponent<AudioObject>();
            if (audioObject == null)
            {
                Log.Error("Failed to spawn audio object. {0}", clone.name);
                return null;
            }

            // The clone must drive its own source, never the template's.
            AudioSource source = clone.GetComponent<AudioSource>();
            if (audioObject.Source != source)
            {
                audioObject.Source = source;
            }

            RefreshVolume volume = clone.GetComponent<RefreshVolume>();
            if (audioObject.Volume != volume)
            {
                audioObject.Volume = volume;
            }

            if (volume != null && volume.Source != source)
            {
                volume.Source = source;
            }

            return audioObject;
        }

        private static GameObject GetTemplate()
        {
            if (m_template == null)
            {
                m_template = new GameObject(AudioObjectName);
                m_template.SetActive(false);
                Object.DontDestroyOnLoad(m_template);

                AudioSource source = m_template.AddComponent<AudioSource>();

                RefreshVolume volume = m_template.AddComponent<RefreshVolume>();
                volume.AudioType = AudioTypes.SFX;
                volume.Source = source;

                AudioObject audioObject = m_template.AddComponent<AudioObject>();
                audioObject.AudioType = AudioTypes.SFX;
                audioObject.Source = source;
                audioObject.Volume = volume;
            }

            return m_template;
        }
    }
}
