/*
 * Gives a sprite a material built on a named shader and keeps that material's alpha and blend
 * state in step with public fields. OnEnable creates a per-component material, or adopts
 * ForceMaterial when one is assigned, and puts it on the renderer. Update switches between the two
 * as ForceMaterial is set or cleared, tracked by ShaderChange. While ActiveChange is on, Update
 * also pushes alpha, blend factors and render settings each frame, ending with the OnActiveChange
 * hook for subclasses. Disabling the component while its object stays active puts a plain
 * Sprites/Default material back.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace ObmeRix
{
    [ExecuteInEditMode]
    [System.Serializable]
    public class SpriteShaderChanger : MonoBehaviour
    {
        /// <summary>
        /// Shader name passed to Shader.Find; subclasses must set it before OnEnable builds the
        /// material.
        /// </summary>
        protected string shader = "";

        /// <summary>
        /// tempMaterial is the component's own material, used while ForceMaterial is unset;
        /// defaultMaterial is built on Sprites/Default and put back on disable.
        /// </summary>
        private Material tempMaterial = null;
        private Material defaultMaterial = null;

        [HideInInspector]
        public Material ForceMaterial;

        [HideInInspector]
        public Blend BlendMode;

        [HideInInspector]
        public bool ActiveChange = true;

        /// <summary>
        /// Resetting to 0 makes the first Update treat an assigned ForceMaterial as newly set and
        /// apply it.
        /// </summary>
        private void Start()
        {
            ShaderChange = 0;
        }

        public void CallUpdate()
        {
            Update();
        }

        private void Update()
        {
            // ShaderChange 0 means the own material is in use and 1 means ForceMaterial is. This
            // branch switches to ForceMaterial once and discards the own material; the next branch
            // rebuilds the own material when ForceMaterial is cleared.
            if (ShaderChange == 0 && ForceMaterial != null)
            {
                ShaderChange = 1;
                if (tempMaterial != null)
                {
                    DestroyImmediate(tempMaterial);
                }

                if ((gameObject.GetComponent<SpriteRenderer>() != null))
                {
                    GetComponent<Renderer>().sharedMaterial = ForceMaterial;
                }
                ForceMaterial.hideFlags = HideFlags.None;
                ForceMaterial.shader = Shader.Find(shader);
            }

            if (ForceMaterial == null && ShaderChange == 1)
            {
                if (tempMaterial != null)
                {
                    DestroyImmediate(tempMaterial);
                }

                tempMaterial = new Material(Shader.Find(shader));
                tempMaterial.hideFlags = HideFlags.None;

                if ((gameObject.GetComponent<SpriteRenderer>() != null))
                {
                    GetComponent<Renderer>().sharedMaterial = tempMaterial;
                }
                ShaderChange = 0;
            }

            if (ActiveChange == true)
            {
                if ((gameObject.GetComponent<SpriteRenderer>() != null))
                {
                    // The shader receives 1 - _Alpha, so the default _Alpha of 1 is sent as 0. A
                    // render queue of 3000 is Unity's Transparent queue, so the sprite draws after
                    // opaque geometry.
                    GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1 - _Alpha);
                    GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
                    GetComponent<Renderer>().receiveShadows = false;
                    GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Z", 0);


                    UpdateBlendMode();
                    GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", (int)blendOp);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", (int)blendSrc);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", (int)blendDest);

                    OnActiveChange();
                }
            }
        }

        protected UnityEngine.Rendering.BlendOp blendOp;
        protected UnityEngine.Rendering.BlendMode blendSrc;
        protected UnityEngine.Rendering.BlendMode blendDest;

        /// <summary>
        /// 블렌딩 타입별 설정
        /// </summary>
        protected void UpdateBlendMode()
        {
            // Each case picks an add operation with source and destination factors, and any value
            // outside the enum falls back to Normal. Normal is standard alpha blending: with
            // source alpha 0.25 the result is 0.25 of the sprite plus 0.75 of what was behind it.
            switch (BlendMode)
            {
                case Blend.Normal:
                default:
                    blendOp = UnityEngine.Rendering.BlendOp.Add;
                    blendSrc = UnityEngine.Rendering.BlendMode.SrcAlpha;
                    blendDest = UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha;
                    break;

                case Blend.Addictive:
                    blendOp = UnityEngine.Rendering.BlendOp.Add;
                    blendSrc = UnityEngine.Rendering.BlendMode.One;
                    blendDest = UnityEngine.Rendering.BlendMode.One;
                    break;

                case Blend.Screen:
                    blendOp = UnityEngine.Rendering.BlendOp.Add;
                    blendSrc = UnityEngine.Rendering.BlendMode.OneMinusDstColor;
                    blendDest = UnityEngine.Rendering.BlendMode.One;
                    break;

                case Blend.LinearDodge:
                    blendOp = UnityEngine.Rendering.BlendOp.Add;
                    blendSrc = UnityEngine.Rendering.BlendMode.SrcAlpha;
                    blendDest = UnityEngine.Rendering.BlendMode.One;
                    break;

                case Blend.Multiply:
                    blendOp = UnityEngine.Rendering.BlendOp.Add;
                    blendSrc = UnityEngine.Rendering.BlendMode.DstColor;
                    blendDest = UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha;
                    break;
            }
        }

        protected virtual void OnActiveChange()
        {
        }

        /// <summary>
        /// Runs only in the editor outside play mode. It drops the own material and, if the object
        /// is still active, restores the Sprites/Default material so the renderer does not point at
        /// the destroyed one.
        /// </summary>
        void OnDestroy()
        {
            if (!Application.isPlaying)
            {
                if (Application.isEditor)
                {
                    if (tempMaterial != null)
                    {
                        DestroyImmediate(tempMaterial);
                    }

                    if (gameObject.activeSelf == true)
                    {
                        if (defaultMaterial != null)
                        {
                            if ((gameObject.GetComponent<SpriteRenderer>() != null))
                            {
                                GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                                GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the object itself stays active, that is, when this component alone is
        /// disabled; deactivating the object leaves the current material on the renderer.
        /// </summary>
        void OnDisable()
        {
            if (gameObject.activeSelf == true)
            {
                if (defaultMaterial != null)
                {
                    if ((gameObject.GetComponent<SpriteRenderer>() != null))
                    {
                        GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                        GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                    }
                }
            }
        }

        /// <summary>
        /// Public and virtual so SpriteColor can call it after naming its shader. The
        /// Sprites/Default material is created once and reused, while each call without
        /// ForceMaterial creates a fresh own material and sets ActiveChange back to true.
        /// </summary>
        public virtual void OnEnable()
        {
            if (defaultMaterial == null)
            {
                defaultMaterial = new Material(Shader.Find("Sprites/Default"));
            }

            if (ForceMaterial == null)
            {
                ActiveChange = true;
                tempMaterial = new Material(Shader.Find(shader));
                tempMaterial.hideFlags = HideFlags.None;
                if ((gameObject.GetComponent<SpriteRenderer>() != null))
                {
                    GetComponent<Renderer>().sharedMaterial = tempMaterial;
                }
            }
            else
            {
                ForceMaterial.shader = Shader.Find(shader);
                ForceMaterial.hideFlags = HideFlags.None;
                if ((gameObject.GetComponent<SpriteRenderer>() != null))
                {
                    GetComponent<Renderer>().sharedMaterial = ForceMaterial;
                }
            }
        }

        public enum Blend
        {
            Normal, Addictive, Screen, LinearDodge, Multiply
        }

        [HideInInspector]
        public int ShaderChange = 0;

        [HideInInspector]
        [Range(0, 1)]
        public float _Alpha = 1f;
    }
}
