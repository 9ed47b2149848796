/*
 * Plays a character sound effect from a clip array, choosing the clip by random pick, by a
 * rotating counter, by a caller-given index, or by reusing the last one. Play first asks
 * TrySpawnAudioObject whether playing is allowed. It then hands the clip to AudioManager, either
 * as a loop or as a one-shot at this component's position. When UseCustomDespawn is set, the
 * returned audio object is kept in m_spawned, so Stop can end it and NoDuplicate can refuse new
 * plays while it is held.
 */
using ObmeRix.Audio;
using UnityEngine;

namespace ObmeRix
{
    public class CharacterSFX : XBehaviour
    {
        public CharacterFXTypes EffectType;
        public bool UseCustomDespawn;
        public bool NoDuplicate;
        public bool UseRandom;
        public bool UseIndex;
        public bool UseCircular;
        public bool UseLoop;

        //----

        public AudioClip[] m_clips;
        protected int m_current;

        [SerializeField]
        protected AudioObject m_spawned;

        //================================================================================
        // PUBLIC

        public void Play(int index = 0)
        {
            if (!TrySpawnAudioObject())
            {
                return;
            }

            // Random wins over circular, and circular wins over index. With none of them set,
            // m_current keeps the value from the previous call.
            if (UseRandom)
            {
                m_current = UnityEngine.Random.Range(0, m_clips.Length);
            }
            else if (UseCircular)
            {
                // The bounds check below wraps the counter. For example, with 3 clips the counter
                // goes 2 → 3 → 0.
                m_current = Mathf.Max(m_current + 1, 0);
            }
            else if (UseIndex)
            {
                // A negative index is clamped to 0. An index past the end also becomes 0 through
                // the check below.
                m_current = Mathf.Max(index, 0);
            }

            if (m_current >= m_clips.Length)
            {
                m_current = 0;
            }

            // A null slot in the array plays nothing and leaves m_spawned unchanged.
            if (m_clips[m_current] != null)
            {
                if (UseLoop)
                {
                    var audioObject = AudioManager.PlaySFXLoop(m_clips[m_current]);
                    RegisterAudioObject(audioObject);
                }
                else
                {
                    var position = this.position;

                    var audioObject = AudioManager.PlaySFXOneShot(m_clips[m_current], position);
                    RegisterAudioObject(audioObject);
                }
            }
        }

        public void Stop()
        {
            if (m_spawned != null)
            {
                AudioManager.StopSFX(m_spawned);
                m_spawned = null;
            }
        }

        //================================================================================
        // PRIVTE

        private bool TrySpawnAudioObject()
        {
            if (m_clips == null)
            {
                return false;
            }

            if (m_clips.Length == 0)
            {
                return false;
            }

            // Within this class m_spawned is assigned only when UseCustomDespawn is on, and Stop
            // clears it.
            if (NoDuplicate && m_spawned != null)
            {
                return false;
            }

            return true;
        }

        private void RegisterAudioObject(AudioObject audioObject)
        {
            // Without UseCustomDespawn the audio object is not kept, so Stop cannot end it.
            if (UseCustomDespawn)
            {
                m_spawned = audioObject;
            }
        }
    }
}
