/*
 * Holds the named trails under a character and points each at one sprite renderer at init. It
 * switches them by name, switches all of them off together, or blinks them off for a while.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class CharacterTrailController : XBehaviour
    {
        public SpriteRenderer Renderer;
        public CharacterTrail[] Trails;

        protected override void OnInit()
        {
            base.OnInit();

            // Trails are collected and given the renderer only when Renderer is assigned;
            // otherwise Trails keeps whatever was assigned to it.
            if (Renderer != null)
            {
                Trails = GetComponentsInChildren<CharacterTrail>();
                if (Trails != null)
                {
                    for (int i = 0; i < Trails.Length; i++)
                    {
                        Trails[i].SetRenderer(Renderer);
                    }
                }
            }
        }

        public void DeactivateTrailAll()
        {
            if (Trails != null)
            {
                for (int i = 0; i < Trails.Length; i++)
                {
                    Trails[i].Deactivate();
                }
            }
        }

        public void ActivateTrail(CharacterTrailNames trailName)
        {
            if (trailName == CharacterTrailNames.None)
            {
                return;
            }

            if (Trails == null)
            {
                return;
            }

            // Several trails may share a name, and every match is switched, not just the first.
            for (int i = 0; i < Trails.Length; i++)
            {
                if (Trails[i].TrailName == trailName)
                {
                    Trails[i].Activate();
                }
            }
        }

        public void DeactivateTrail(CharacterTrailNames trailName)
        {
            if (trailName == CharacterTrailNames.None)
            {
                return;
            }

            if (Trails == null)
            {
                return;
            }

            for (int i = 0; i < Trails.Length; i++)
            {
                if (Trails[i].TrailName == trailName)
                {
                    Trails[i].Deactivate();
                }
            }
        }

        /// <summary>
        /// Hides each trail whose component is enabled, then shows it after duration seconds, even
        /// if that trail was hidden before. Each blink is its own coroutine, so a second call
        /// before the end overlaps the first.
        /// </summary>
        public void BlinkEnabledTrailAll(float duration)
        {
            if (Trails != null)
            {
                for (int i = 0; i < Trails.Length; i++)
                {
                    if (Trails[i].enabled)
                    {
                        StartCoroutine(ProcessBlink(Trails[i], duration));
                    }
                }
            }
        }

        private IEnumerator ProcessBlink(CharacterTrail trail, float duration)
        {
            trail.Deactivate();

            yield return new WaitForSeconds(duration);

            trail.Activate();
        }
    }
}
