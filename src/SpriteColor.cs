/*
 * Tints a sprite through a custom shader by keeping RGB offsets and alpha in fields and pushing
 * them into the renderer's shared material. The base SpriteShaderChanger writes alpha and blend
 * state each frame while ActiveChange is on, then calls OnActiveChange here for RGB. Because of
 * that, the coroutines below only edit fields and rely on the per-frame push to show each step.
 * Color changes share one coroutine slot and fades share another, so a new request of either kind
 * replaces the one that is running.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// 현재 스프라이트의 컬러를 변경합니다.
    /// </summary>
    [AddComponentMenu("Sprites/Sprite Color")]
    [ExecuteInEditMode]
    [System.Serializable]
    public class SpriteColor : SpriteShaderChanger
    {
        /// <summary>
        /// Per-channel values handed as they are to the shader's _ColorR, _ColorG and _ColorB
        /// properties; the inspector limits them to -1 to 1.
        /// </summary>
        [HideInInspector]
        [Range(-1, 1)]
        public float _ColorR = 0f;

        [HideInInspector]
        [Range(-1, 1)]
        public float _ColorG = 0f;

        [HideInInspector]
        [Range(-1, 1)]
        public float _ColorB = 0f;

        public int sortingLayer;
        public SortingLayer layer;

        private float backupColorR = 0f;
        private float backupColorG = 0f;
        private float backupColorB = 0f;
        private float backupAlpha = 0f;

        /// <summary>
        /// Separate slots let a color change and a fade run at the same time.
        /// </summary>
        private Coroutine changeCoroutine;
        private Coroutine fadeCoroutine;

        protected Renderer _renderer;
        public UnityAction rollbackCallback;

        public Renderer renderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = GetComponent<Renderer>();
                }
                return _renderer;
            }
        }

        void Awake()
        {
            SetShader();
        }

        /// <summary>
        /// The shader name must be set before OnEnable runs, because the base OnEnable passes it to
        /// Shader.Find when it builds the material; calling OnEnable here rebuilds the material
        /// with this shader.
        /// </summary>
        [ContextMenu("SetShader")]
        void SetShader()
        {
            shader = "Sprites/Sprite Color";
            OnEnable();
        }

        public void SetBlendMode(Blend blendMode)
        {
            BlendMode = blendMode;
        }

        /// 색상 백업
        public void BackupColor()
        {
            backupColorR = _ColorR;
            backupColorG = _ColorG;
            backupColorB = _ColorB;
            backupAlpha = _Alpha;
        }

        /// <summary>
        /// A 4-element array is read as R, G, B, A. A 5-element array skips index 0, matching the
        /// layout ChangeColor and ChangeColorGradually use, where index 0 is a duration; {2, 0.5,
        /// 0, 0, 1} sets R 0.5, G 0, B 0 and alpha 1. Any other length changes no field, but
        /// Refresh still rewrites the material.
        /// </summary>
        public void SetColor(float[] color)
        {
            // R, G, B, A
            if (color.Length == 4)
            {
                _ColorR = color[0];
                _ColorG = color[1];
                _ColorB = color[2];
                _Alpha = color[3];
            }

            // 4번은 Color Transition 모드
            if (color.Length == 5)
            {
                _ColorR = color[1];
                _ColorG = color[2];
                _ColorB = color[3];
                _Alpha = color[4];
            }
            Refresh();
        }

        public void SetColor(float r, float g, float b, float a)
        {
            _ColorR = r;
            _ColorG = g;
            _ColorB = b;
            _Alpha = a;
            Refresh();
        }

        /// <summary>
        /// Restores the snapshot without calling Refresh, so the material catches up on the next
        /// base Update; the callback fires after the fields are restored.
        /// </summary>
        public void RollbackColor()
        {
            _ColorR = backupColorR;
            _ColorG = backupColorG;
            _ColorB = backupColorB;
            _Alpha = backupAlpha;

            if (rollbackCallback != null)
            {
                rollbackCallback.Invoke();
            }
        }

        /// <summary>
        /// Stops a running change without rolling back, so the new transition starts from whatever
        /// color is showing now. param is duration, R, G, B, A and must hold at least five values.
        /// </summary>
        public void ChangeColorGradually(float[] param)
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (changeCoroutine != null)
            {
                StopCoroutine(changeCoroutine);
                changeCoroutine = null;
            }

            changeCoroutine = StartCoroutine(ChangeColorGraduallyProcess(param[0], param[1], param[2], param[3], param[4]));
        }

        public void ChangeColor(float[] param)
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (param.Length < 5)
            {
                return;
            }

            // Rolling back before the new process starts means its BackupColor captures the
            // original color rather than the temporary one, so the final rollback returns to the
            // original.
            if (changeCoroutine != null)
            {
                StopCoroutine(changeCoroutine);
                changeCoroutine = null;
                RollbackColor();
            }

            changeCoroutine = StartCoroutine(ChangeColorProcess(param[0], param[1], param[2], param[3], param[4]));
        }

        public void FadeIn(float duration)
        {
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
                fadeCoroutine = null;
            }

            fadeCoroutine = StartCoroutine(FadeInProcess(duration));
        }

        public void FadeOut(float duration, float delay = 0f)
        {
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
                fadeCoroutine = null;
            }

            fadeCoroutine = StartCoroutine(FadeOutProcess(duration, delay));
        }

        public void FadeInOut(float duration, float duration2, int count = 1)
        {
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
                fadeCoroutine = null;
            }

            fadeCoroutine = StartCoroutine(FadeInOutProcess(duration, duration2, count));
        }

        public void RollbackAlpha()
        {
            _Alpha = 1f;
        }

        private IEnumerator ChangeColorGraduallyProcess(float duration, float r, float g, float b, float a)
        {
            BackupColor();

            // Interpolates linearly from the values captured at start. With duration 2 and R going
            // from 0 to 1, after 0.5 seconds t is 0.25 and R is 0.25; the clamp makes the last
            // step land exactly on the target. A duration of 0 or less skips the loop and leaves
            // the color unchanged.
            float differenceR = r - _ColorR;
            float differenceG = g - _ColorG;
            float differenceB = b - _ColorB;
            float differenceA = a - _Alpha;

            float elapsedTime = 0f;
            float t = 0f;

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                t = Mathf.Clamp01(elapsedTime / duration);

                _ColorR = backupColorR + (differenceR * t);
                _ColorG = backupColorG + (differenceG * t);
                _ColorB = backupColorB + (differenceB * t);
                _Alpha = backupAlpha + (differenceA * t);

                yield return null;
            }

            changeCoroutine = null;
            yield return new WaitForSeconds(duration);
        }

        private IEnumerator ChangeColorProcess(float duration, float r, float g, float b, float a)
        {
            BackupColor();

            // The target color holds for duration seconds, and then the backup returns; if
            // ChangeColor interrupts this process, ChangeColor performs the rollback itself.
            _ColorR = r;
            _ColorG = g;
            _ColorB = b;
            _Alpha = a;

            yield return new WaitForSeconds(duration);
            RollbackColor();
            changeCoroutine = null;
        }

        private IEnumerator FadeInOutProcess(float duration, float duration2, int count)
        {
            float elapsedTime = 0f;
            float alpha = 1f;
            // Post-decrement runs the body count times: count 2 gives two cycles, and count 0 or
            // less gives none. Each cycle raises alpha from 0 to 1 over duration and lowers it
            // back to 0 over the same duration.
            while (0 < count--)
            {
                elapsedTime = 0f;
                while (elapsedTime < duration)
                {
                    elapsedTime += Time.deltaTime;
                    alpha = Mathf.Clamp01(elapsedTime / duration);
                    _Alpha = alpha;

                    yield return null;
                }

                _Alpha = 1f;
                float lastTime = duration;

                alpha = 1f;
                while (0f < lastTime)
                {
                    lastTime -= Time.deltaTime;
                    alpha = Mathf.Clamp01(lastTime / duration);

                    _Alpha = alpha;
                    yield return null;
                }
            }

            _Alpha = 0f;
        }

        private IEnumerator FadeInProcess(float duration)
        {
            float elapsedTime = 0f;
            float alpha = 1f;
            // Alpha rises from 0: with duration 0.5, after 0.2 seconds it is 0.4. The final
            // assignment guarantees exactly 1 even if the last frame overshoots.
            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                alpha = Mathf.Clamp01(elapsedTime / duration);
                _Alpha = alpha;

                yield return null;
            }

            _Alpha = 1f;
            fadeCoroutine = null;
        }

        private IEnumerator FadeOutProcess(float duration, float delay = 0f)
        {
            if (Mathf.Approximately(delay, 0f) == false)
            {
                yield return new WaitForSeconds(delay);
            }

            float lastTime = duration;

            float alpha = 1f;
            // Alpha follows the remaining time: with duration 1, after 0.3 seconds it is 0.7. It
            // ends at exactly 0 and the slot is freed.
            while (0f < lastTime)
            {
                lastTime -= Time.deltaTime;
                alpha = Mathf.Clamp01(lastTime / duration);

                _Alpha = alpha;
                yield return null;
            }

            _Alpha = 0f;
            fadeCoroutine = null;
        }

        protected override void OnActiveChange()
        {
            Material material = renderer.sharedMaterial;

            if (material != null)
            {
                material.SetFloat("_ColorR", _ColorR);
                material.SetFloat("_ColorG", _ColorG);
                material.SetFloat("_ColorB", _ColorB);
            }
        }

        /// <summary>
        /// Writes every value at once, outside the per-frame push. The shader receives 1 - _Alpha,
        /// so _Alpha 0.25 is sent as 0.75, the same inversion the base Update applies.
        /// </summary>
        public void Refresh()
        {
            UpdateBlendMode();

            Material material = renderer.sharedMaterial;

            if (material != null)
            {
                material.SetFloat("_ColorR", _ColorR);
                material.SetFloat("_ColorG", _ColorG);
                material.SetFloat("_ColorB", _ColorB);
                material.SetFloat("_Alpha", 1 - _Alpha);

                material.SetInt("_BlendOp", (int)blendOp);
                material.SetInt("_SrcBlend", (int)blendSrc);
                material.SetInt("_DstBlend", (int)blendDest);
            }
        }
    }
}
