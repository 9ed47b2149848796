using DG.Tweening;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Sprites that hide a stage section until the player walks in. StageSection fades them out
    /// when the player enters and puts them back at full alpha when the player leaves.
    /// </summary>
    public class StageSectionCover : XBehaviour
    {
        public SpriteRenderer[] Renderers;

        private Tweener[] m_fadeTweeners;

        protected override void OnInit()
        {
            base.OnInit();

            Prepare();
        }

        /// <summary>
        /// Finds the sprites on first use, since a section may drive a cover that has not woken
        /// up yet.
        /// </summary>
        private void Prepare()
        {
            if (Renderers == null || Renderers.Length == 0)
            {
                Renderers = GetComponentsInChildren<SpriteRenderer>();
            }

            if (m_fadeTweeners == null || m_fadeTweeners.Length != Renderers.Length)
            {
                m_fadeTweeners = new Tweener[Renderers.Length];
            }
        }

        /// <summary>
        /// Fades every cover sprite from opaque to clear over duration seconds.
        /// </summary>
        public void FadeOut(float duration)
        {
            StopFadeOut();

            for (int i = 0; i < Renderers.Length; i++)
            {
                if (Renderers[i] == null)
                {
                    continue;
                }

                int index = i;
                m_fadeTweeners[i] = TweenEx.FadeOut(Renderers[i], duration);
                m_fadeTweeners[i].onComplete = () =>
                {
                    m_fadeTweeners[index] = null;
                };
            }
        }

        /// <summary>
        /// Stops a running fade where it is.
        /// </summary>
        public void StopFadeOut()
        {
            Prepare();

            for (int i = 0; i < m_fadeTweeners.Length; i++)
            {
                if (m_fadeTweeners[i] != null)
                {
                    m_fadeTweeners[i].Kill();
                    m_fadeTweeners[i] = null;
                }
            }
        }

        public void SetAlpha(float alpha)
        {
            Prepare();

            for (int i = 0; i < Renderers.Length; i++)
            {
                if (Renderers[i] != null)
                {
                    Color color = Renderers[i].color;
                    Renderers[i].color = new Color(color.r, color.g, color.b, alpha);
                }
            }
        }
    }
}
