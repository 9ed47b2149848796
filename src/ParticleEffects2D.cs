/*
 * Groups several ParticleEffect2D components so they can be played, turned and given a sprite
 * renderer together. OnInit collects the children only when no array was assigned. Every enable
 * then replays all of them, and each method skips null entries.
 */
using UnityEngine;

namespace ObmeRix {
    public class ParticleEffects2D : XBehaviour {
        public ParticleEffect2D[] ParticleEffects;

        protected override void OnInit() {
            base.OnInit();
            if (ParticleEffects == null)
                ParticleEffects = GetComponentsInChildren<ParticleEffect2D>();
        }

        /// <summary>
        /// Runs on each enable, so a reactivated object restarts its particles. If the array is
        /// still null, this does nothing.
        /// </summary>
        private void OnEnable() {
            if (ParticleEffects == null) {
                return;
            }
            for (int i = 0; i < ParticleEffects.Length; i++) {
                if (ParticleEffects[i] != null) {
                    ParticleEffects[i].Play();
                }
            }
        }

        public void SetDirection(bool facingRight) {
            if (ParticleEffects == null) {
                return;
            }
            for (int i = 0; i < ParticleEffects.Length; i++) {
                if (ParticleEffects[i] != null) {
                    ParticleEffects[i].SetDirection(facingRight);
                }
            }
        }

        public void SetSpriteRenderer(SpriteRenderer spriteRenderer) {
            if (ParticleEffects == null) {
                return;
            }
            for (int i = 0; i < ParticleEffects.Length; i++) {
                if (ParticleEffects[i] != null) {
                    ParticleEffects[i].SetSpriteRenderer(spriteRenderer);
                }
            }
        }
    }
}
