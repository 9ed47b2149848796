/*
 * Play and Update share one pool of child sprite renderers in m_particles. Play fills slot i for
 * each of the first Count particles, creating slots it lacks, and hides any slots beyond Count.
 * Update then moves only the particles still alive, fades their color and hides each one at the
 * end of LifeTime. The pool grows to the largest Count ever played and never shrinks. SetDirection
 * and SetSpriteRenderer only affect bursts played after them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// A small sprite particle burst. Play throws Count particles out from this object with a
    /// random velocity between MinVelocity and MaxVelocity (x mirrored when facing left); each
    /// fades from StartColor to EndColor over LifeTime, falls with Gravity and is hidden when it
    /// ends. The particles show ParticleSprite, or the sprite of the renderer given with
    /// SetSpriteRenderer, as it is at the moment they are thrown.
    /// </summary>
    public class ParticleEffect2D : XBehaviour {
        public Sprite ParticleSprite;
        public SpriteRenderer SourceRenderer;

        /// <summary>
        /// A Count of 0 makes Play hide every pooled particle and throw none.
        /// </summary>
        public int Count = 8;
        /// <summary>
        /// Zero or less hides each particle on the first Update after Play.
        /// </summary>
        public float LifeTime = 0.5f;
        public Vector2 MinVelocity = new Vector2(-1f, 1f);
        public Vector2 MaxVelocity = new Vector2(1f, 3f);
        /// <summary>
        /// Subtracted from the y velocity every frame, so a positive value pulls particles down.
        /// </summary>
        public float Gravity = 0f;
        public Color StartColor = Color.white;
        public Color EndColor = new Color(1f, 1f, 1f, 0f);

        /// <summary>
        /// Read only in Play, so particles already flying keep the direction they were thrown with.
        /// </summary>
        private bool m_facingRight = true;
        private readonly List<Particle> m_particles = new List<Particle>();

        private class Particle {
            public SpriteRenderer Renderer;
            public Vector3 Velocity;
            public float ElapsedTime;
            public bool IsAlive;
        }

        public void SetDirection(bool facingRight) {
            m_facingRight = facingRight;
        }

        public void SetSpriteRenderer(SpriteRenderer spriteRenderer) {
            SourceRenderer = spriteRenderer;
        }

        /// <summary>
        /// Throws a new burst; particles of an earlier burst still flying are reused.
        /// </summary>
        public void Play() {
            Sprite sprite = (SourceRenderer != null) ? SourceRenderer.sprite : ParticleSprite;

            for (int i = 0; i < Count; i++) {
                // Slot i is reused for particle i, so a replayed burst restarts particles that are
                // still in flight.
                Particle particle = (i < m_particles.Count) ? m_particles[i] : CreateParticle();

                float velocityX = Random.Range(MinVelocity.x, MaxVelocity.x);
                float velocityY = Random.Range(MinVelocity.y, MaxVelocity.y);
                if (!m_facingRight) {
                    velocityX = -velocityX;
                }

                particle.Velocity = new Vector3(velocityX, velocityY);
                particle.ElapsedTime = 0f;
                particle.IsAlive = true;

                particle.Renderer.sprite = sprite;
                particle.Renderer.color = StartColor;
                // Each particle starts at the emitter's origin, because its object is a child of
                // this transform.
                particle.Renderer.transform.localPosition = Vector3.zero;
                particle.Renderer.gameObject.SetActive(true);
            }

            // After a burst of 12, playing Count 8 hides slots 8 to 11.
            for (int i = Count; i < m_particles.Count; i++) {
                Hide(m_particles[i]);
            }
        }

        private Particle CreateParticle() {
            GameObject particleObject = new GameObject("Particle");
            particleObject.transform.SetParent(transform);
            particleObject.transform.localPosition = Vector3.zero;
            particleObject.transform.localScale = Vector3.one;

            Particle particle = new Particle();
            particle.Renderer = particleObject.AddComponent<SpriteRenderer>();
            m_particles.Add(particle);
            return particle;
        }

        private void Update() {
            float deltaTime = Time.deltaTime;

            for (int i = 0; i < m_particles.Count; i++) {
                Particle particle = m_particles[i];
                if (!particle.IsAlive) {
                    continue;
                }

                particle.ElapsedTime += deltaTime;
                // This check comes before the fade, so t stays below 1 and LifeTime is never used
                // as a divisor when it is 0.
                if (LifeTime <= 0f || particle.ElapsedTime >= LifeTime) {
                    Hide(particle);
                    continue;
                }

                // Gravity is applied before the move, so the fall takes effect in the same frame.
                particle.Velocity.y -= Gravity * deltaTime;

                Transform particleTransform = particle.Renderer.transform;
                // Velocity is in world units per second. As a child, the particle also moves along
                // with the emitter.
                particleTransform.position = particleTransform.position + particle.Velocity * deltaTime;

                // With ElapsedTime 0.25 and LifeTime 0.5, t is 0.5, so the default colors give
                // alpha 0.5.
                float t = particle.ElapsedTime / LifeTime;
                particle.Renderer.color = new Color(
                    StartColor.r + (EndColor.r - StartColor.r) * t,
                    StartColor.g + (EndColor.g - StartColor.g) * t,
                    StartColor.b + (EndColor.b - StartColor.b) * t,
                    StartColor.a + (EndColor.a - StartColor.a) * t);
            }
        }

        /// <summary>
        /// The particle stays in the pool so the next Play can reuse it.
        /// </summary>
        private void Hide(Particle particle) {
            particle.IsAlive = false;
            particle.Renderer.gameObject.SetActive(false);
        }
    }
}
