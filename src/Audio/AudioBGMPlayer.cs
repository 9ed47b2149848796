/*
 * Plays background music on one AudioSource and fades it by writing a 0 to 1 scale into Volume
 * from coroutines. PlayFadeIn cancels any running fade and ramps up. StopFadeOut ramps down, then
 * stops the source. ChangeClipWithFade ramps down, swaps the clip at silence and ramps back up.
 * The fade coroutines share m_elapsedTime, and PlayFadeIn is the only entry point that stops every
 * coroutine before it starts a new fade.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix.Audio
{
    public class AudioBGMPlayer : XBehaviour
    {
        public AudioSource Source;
        public RefreshVolume Volume;

        /// <summary>
        /// Fade lengths in seconds; each fade loop compares m_elapsedTime against one of these.
        /// </summary>
        private float m_fadeInDuration = 1f;
        private float m_fadeOutDuration = 3f;
        /// <summary>
        /// Shared progress clock for every fade coroutine; each fade resets it before its loop.
        /// </summary>
        private float m_elapsedTime;

        private float m_audioScale;

        protected override void OnInit()
        {
            base.OnInit();

            if (Source != null)
            {
                // StopFadeOut reads Source.volume, so a source that has never been faded in reads
                // as silent and is not faded out.
                Source.volume = 0f;
            }
        }

        public void PlayFadeIn(AudioClip clip)
        {
            if (Source != null)
            {
                // A fade still running would go on setting the scale, and a fade-out would stop
                // the new clip at its end.
                StopAllCoroutines();
                Source.clip = clip;
                Source.Play();

                Volume.SetVolumeScale(0f);

                // Volume applies master × music itself; the fade only scales that up to 1.
                StartCoroutine(ProcessFadeIn(1f));
            }
        }

        public void ChangeClipWithFade(AudioClip clip)
        {
            if (Source != null)
            {
                StartCoroutine(ProcessFadeOutIn(clip));
            }
        }

        public void Stop()
        {
            if (Source != null)
            {
                Source.Stop();
            }
        }

        public void StopFadeOut()
        {
            if (Source != null)
            {
                // A source already at zero volume is left alone: no fade-out coroutine starts and
                // Source.Stop is not called.
                if (Mathf.Approximately(Source.volume, 0f) == false)
                {
                    StartCoroutine(ProcessFadeOut());
                }
            }
        }

        private IEnumerator ProcessFadeIn(float targetVolume)
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            m_elapsedTime = 0f;
            // Each frame adds deltaTime. With the 1 s fade-in at 60 fps, the scale climbs by about
            // 0.0167 per frame and reaches 0.5 after about 30 frames. The last step can pass the
            // target, so the assignment after the loop pins it to targetVolume exactly.
            while (m_elapsedTime < m_fadeInDuration)
            {
                // WaitForEndOfFrame resumes after the frame is rendered, so the scale changes once
                // per frame.
                yield return wait;

                m_elapsedTime += Time.deltaTime;
                Volume.SetVolumeScale(targetVolume * m_elapsedTime / m_fadeInDuration);
            }

            Volume.SetVolumeScale(targetVolume);
        }

        private IEnumerator ProcessFadeOut()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            m_elapsedTime = 1f;
            Volume.SetVolumeScale(1f);
            // Ramps down over m_fadeOutDuration, which is 3 s; the scale reaches 0 as
            // m_elapsedTime reaches that length.
            while (m_elapsedTime < m_fadeOutDuration)
            {
                yield return wait;

                m_elapsedTime += Time.deltaTime;
                Volume.SetVolumeScale(1f - (m_elapsedTime / m_fadeOutDuration));
            }

            Volume.SetVolumeScale(0f);
            // The source is stopped only after the scale is at 0, so playback ends silently.
            Source.Stop();
        }

        /// <summary>
        /// Fades out, swaps the clip at silence, then fades back in to full scale 1. Calls that
        /// overlap share m_elapsedTime.
        /// </summary>
        private IEnumerator ProcessFadeOutIn(AudioClip clip)
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            m_elapsedTime = 1f;
            Volume.SetVolumeScale(1f);
            while (m_elapsedTime < m_fadeOutDuration)
            {
                yield return wait;

                m_elapsedTime += Time.deltaTime;
                Volume.SetVolumeScale(1f - (m_elapsedTime / m_fadeOutDuration));
            }

            Volume.SetVolumeScale(0f);
            // The clip is swapped only once the scale is 0, so the change of track is not heard.
            Source.clip = clip;
            Source.Play();

            // Reset to 0 because the fade-out left it at or above m_fadeOutDuration, which would
            // otherwise end the fade-in loop at once.
            m_elapsedTime = 0f;
            while (m_elapsedTime < m_fadeInDuration)
            {
                yield return wait;

                m_elapsedTime += Time.deltaTime;
                Volume.SetVolumeScale(m_elapsedTime / m_fadeInDuration);
            }

            Volume.SetVolumeScale(1f);
        }
    }
}
