/*
 * Wraps a pooled AudioSource that plays either a looping clip or a one-shot clip, and for
 * one-shots returns itself to the pool once playback ends. PlayOneShot starts CheckPlaying, which
 * polls the source and then calls Despawn; Despawn fires the stored callback once and hands the
 * GameObject to ResourceManager. Stop and application pause cancel that polling so a stopped or
 * paused source is not treated as finished.
 */
using Lean.Pool;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.Audio
{
    public class AudioObject : XBehaviour, IPoolable
    {
        public AudioTypes AudioType;
        public AudioSource Source;
        public RefreshVolume Volume;
        public AudioClip Clip => Source.clip;
        public bool IsStop = false;

        /// <summary>
        /// Handle of the running CheckPlaying coroutine, null when no completion polling is active;
        /// PlayOneShot checks it to avoid starting a second one.
        /// </summary>
        private Coroutine m_despawnCoroutine;
        private UnityAction OnPlayCallback;

        /// <summary>
        /// 어플리케이션 포커싱이 되지 않으면 일시 정지
        /// </summary>
        /// <param name="pause">일시 정지 상태</param>
        private void OnApplicationPause(bool pause)
        {
            // Polling is cancelled before pausing because a paused AudioSource reports isPlaying
            // as false, which CheckPlaying would treat as finished and despawn.
            if (pause)
            {
                StopDespawnCoroutine();
                Source.Pause();
            }
            else
            {
                Source.UnPause();
                // Polling restarts only if the source resumed; a looping source gets polling that
                // never ends.
                if (Source.isPlaying)
                {
                    m_despawnCoroutine = StartCoroutine(CheckPlaying());
                }
            }
        }

        /// <summary>
        /// 재생중인 오디오 정지 및 초기화
        /// </summary>
        public void Stop()
        {
            // The coroutine is cancelled, so neither Despawn nor the stored callback runs after an
            // explicit stop.
            if (Source.isPlaying)
            {
                Source.Stop();
                Source.clip = null;
                StopDespawnCoroutine();
            }
        }

        public void Despawn()
        {
            // Cleared after invoking so the callback fires at most once per playback.
            if (OnPlayCallback != null)
            {
                OnPlayCallback.Invoke();
                OnPlayCallback = null;
            }

            ResourceManager.Despawn(gameObject, 0);
        }

        /// <summary>
        /// 오디오 재생 완료 체크
        /// </summary>
        private IEnumerator CheckPlaying()
        {
            // Waits on real time, so a zero Time.timeScale does not stall the check.
            WaitForSecondsRealtime wait = new WaitForSecondsRealtime(Time.fixedDeltaTime);
            while (Source.isPlaying)
            {
                yield return wait;
            }

            Despawn();
            m_despawnCoroutine = null;
        }

        /// <summary>
        /// 오디오 반복 재생
        /// </summary>
        /// <param name="clip">재생할 오디오 클립</param>
        /// <param name="volume">볼륨 배율</param>
        /// <param name="pan">스테레오 팬</param>
        public void PlayLoop(AudioClip clip, float volume = 1, float pan = 0)
        {
            if (clip == null)
            {
                return;
            }

            if (!ActiveInHierarchy)
            {
                return;
            }

            Source.Stop();
            Source.clip = clip;

            IsStop = false;

            // No completion coroutine starts here, so a looping object stays out of the pool until
            // a caller stops or despawns it.
            Source.loop = true;
            Source.time = 0;

            Source.panStereo = pan;
            Volume.SetVolumeScale(volume);

            Source.Play();
        }

        public void PlayOneShot(AudioClip clip, float volume = 1, float pan = 0, UnityAction OnPlay = null)
        {
            if (clip == null)
            {
                return;
            }

            if (!ActiveInHierarchy)
            {
                return;
            }

            AudioType = AudioTypes.SFX;
            Source.Stop();
            Source.clip = clip;

            IsStop = false;

            Source.loop = false;
            Source.time = 0;
            Source.panStereo = pan;
            Volume.SetVolumeScale(volume);

            Source.clip = clip;
            Source.Play();

            // If polling is already running, the new OnPlay is dropped and the earlier callback
            // fires when the source stops.
            if (m_despawnCoroutine == null)
            {
                OnPlayCallback = OnPlay;
                m_despawnCoroutine = StartCoroutine(CheckPlaying());
            }
        }

        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        private void StopDespawnCoroutine()
        {
            if (m_despawnCoroutine != null)
            {
                StopCoroutine(m_despawnCoroutine);
                m_despawnCoroutine = null;
            }
        }
    }
}
