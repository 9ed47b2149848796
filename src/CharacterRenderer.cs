/*
 * Tints a character's sprites through three mechanisms chosen by the Type of the named color data:
 * Blend colors go to a CharacterBlendRenderer, Emission colors go to a CharacterEmissionRenderer,
 * and Renderer colors are applied here through SetColor and ResetColor. Renderer colors with
 * Duration or Repetitive timing each get a coroutine and an XCharacterColor entry in
 * m_rendererColors. Each entry removes itself through CallbackDespawn when its coroutine ends.
 * Before writing, each coroutine asks CheckHigherPriorityRendererColor whether another tracked
 * entry outranks it; if one does, that entry's color is shown instead. Subclasses choose a sorting
 * layer and override the empty per-action hooks.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Pool;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// Boss variant: draws on the Monster sorting layer and turns off hit blending each time it is
    /// spawned.
    /// </summary>
    public class BossCharacterRenderer : CharacterRenderer
    {
        protected override void OnInit()
        {
            base.OnInit();
            RefreshSortingLayer(GameSortingLayers.Monster);
        }

        public override void SpawnRenderer()
        {
            base.SpawnRenderer();

            DisableHitBlend();
        }
    }

    /// <summary> 캐릭터 렌더러 </summary>
    public class CharacterRenderer : XSpriteRenderer
    {
        /// <summary>
        /// Found in OnInit by searching up the parent chain.
        /// </summary>
        protected Character owner;
        protected CharacterBlendRenderer blendRenderer;
        protected CharacterEmissionRenderer emissionRenderer;
        /// <summary>
        /// GetComponentsInChildren also returns a SpriteRenderer on this object itself; sorting
        /// layer and enabled state are copied to every entry.
        /// </summary>
        protected SpriteRenderer[] spriteRendererChildren;

        /// <summary>
        /// Tracks the active Renderer-type colors with Duration or Repetitive timing; one name can
        /// appear more than once, because entries are added without a duplicate check.
        /// </summary>
        protected List<XCharacterColor> m_rendererColors = new List<XCharacterColor>();

        protected XMaterialColor m_clearColor;

        protected XMaterialColor m_alphaColor;

        /// <summary> white </summary>
        protected XMaterialColor m_whiteColor;

        protected XMaterialColor m_translucentWhiteColor;

        /// <summary> black </summary>
        protected XMaterialColor m_blackColor;

        /// <summary> Red </summary>
        protected XMaterialColor m_redColor;

        /// <summary> yellow </summary>
        protected XMaterialColor m_yellowColor;

        public SpriteRenderer MainRenderer => spriteRenderer;

        protected override void OnInit()
        {
            base.OnInit();

            owner = this.FindFirstParentCompnent<Character>();
            blendRenderer = GetComponent<CharacterBlendRenderer>();
            emissionRenderer = GetComponent<CharacterEmissionRenderer>();
            spriteRendererChildren = GetComponentsInChildren<SpriteRenderer>();

            m_clearColor = new XMaterialColor(Color.clear, 0.0f);
            m_whiteColor = new XMaterialColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.0f);
            m_translucentWhiteColor = new XMaterialColor(new Color(0.5f, 0.5f, 0.5f, 0.0f), 0.0f);
            m_blackColor = new XMaterialColor(new Color(0.0f, 0.0f, 0.0f, 1.0f), 0.0f);
            m_redColor = new XMaterialColor(new Color(1.0f, 0.0f, 0.0f, 0.0f), 0.0f);
            m_yellowColor = new XMaterialColor(new Color(0.7f, 0.7f, 0.0f, 0.0f), 0.0f);

            // Either helper may be absent, and the matching reset then does nothing.
            ResetBlendRenderer();
            ResetEmissionRenderer();
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // The same handler references are removed in UnregisterGlobalEvent, so the two lists
            // must stay in step.
            GlobalEvent.Register(GlobalEventType.CAMERA_BLACK_WHITE_ENABLED, OnEnabledBlackWhiteCamera);
            GlobalEvent.Register(GlobalEventType.CAMERA_BLACK_WHITE_DISABLED, OnDisabledBlackWhiteCamera);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.CAMERA_BLACK_WHITE_ENABLED, OnEnabledBlackWhiteCamera);
            GlobalEvent.Unregister(GlobalEventType.CAMERA_BLACK_WHITE_DISABLED, OnDisabledBlackWhiteCamera);
        }

        private void OnEnabledBlackWhiteCamera()
        {
            SetColor(Color.black);
        }

        private void OnDisabledBlackWhiteCamera()
        {
            // Calls ResetColor without reapplying any entry in m_rendererColors.
            ResetColor();
        }

        public override void SetSortingLayer(string customSortingLayerName)
        {
            base.SetSortingLayer(customSortingLayerName);

            if (spriteRendererChildren != null)
            {
                for (int i = 0; i < spriteRendererChildren.Length; i++)
                {
                    spriteRendererChildren[i].sortingLayerName = customSortingLayerName;
                }
            }
        }

        public virtual void SpawnRenderer()
        {
        }

        /// <summary>
        /// Forgets all tracked Renderer colors, then clears the blend and the base color; emission
        /// is left as it is.
        /// </summary>
        public void DespawnRenderer()
        {
            m_rendererColors.Clear();

            ResetBlendRenderer();
            ResetColor();
        }

        public virtual void DefenceRenderer()
        {
        }

        public virtual void DamageRenderer()
        {
            StartBlendDamage();
        }

        public virtual void DieRenderer()
        {
        }

        public virtual void AttackReadyRenderer()
        {
            StartBlendAttackReady();
        }

        public virtual void SkillRenderer()
        {
        }

        public virtual void SubWeaponRenderer()
        {
        }

        public virtual void DashRenderer()
        {
        }

        public virtual void DashAttackRenderer()
        {
        }

        public void ResetBlendRenderer()
        {
            if (blendRenderer != null)
            {
                blendRenderer.ResetBlendColor();
                blendRenderer.StopBlendDuration();
                blendRenderer.StopBlendRepetitive();
            }
        }

        /// <summary>
        /// The stops come after the reset, so no coroutine is left that could write the emission
        /// color again.
        /// </summary>
        protected void ResetEmissionRenderer()
        {
            if (emissionRenderer != null)
            {
                emissionRenderer.ResetEmissionColor();
                emissionRenderer.StopEmissionDuration();
                emissionRenderer.StopEmissionRepetitive();
            }
        }

        protected void TrySetEmissionRenderer(ColorNames colorName)
        {
            if (emissionRenderer != null)
            {
                emissionRenderer.TrySetEmissionColor(colorName);
            }
        }

        /// <summary>
        /// Routes by the data's Type, and an unknown name yields null data so nothing happens.
        /// colorInfo.Data comes from its own lookup of the same name.
        /// </summary>
        public void StartMaterialColor(ColorNames colorName)
        {
            ColorData data = JsonDataManager.FindColorDataClone(colorName);
            if (data != null)
            {
                XCharacterColor colorInfo = new XCharacterColor(colorName);
                colorInfo.CallbackDespawn = OnStopColorCoroutine;

                switch (data.Type)
                {
                    case ColorTypes.Blend:
                        if (blendRenderer != null)
                        {
                            blendRenderer.TrySetBlendColor(colorName);
                        }
                        break;

                    case ColorTypes.Emission:
                        TrySetEmissionRenderer(colorName);
                        break;

                    case ColorTypes.Renderer:
                        switch (colorInfo.Data.Times)
                        {
                            case ColorTimes.Repetitive:
                                // A freshly built XCharacterColor has no coroutine, so each call
                                // starts a new interval coroutine, even when the same name is
                                // already running.
                                if (colorInfo.ColorCoroutine == null)
                                {
                                    colorInfo.ColorCoroutine = StartCoroutine(ProcessRendererColorInterval(colorInfo));
                                    m_rendererColors.Add(colorInfo);
                                }
                                else
                                {
                                    Log.Error("이미 설정된 컬러 코루틴이 있습니다. {0}, {1}", LogString.ToLogString(owner.Name), colorInfo.Name);
                                }
                                break;
                            case ColorTimes.Duration:
                                colorInfo.ColorCoroutine = StartCoroutine(ProcessRendererColorDuration(colorInfo));
                                m_rendererColors.Add(colorInfo);
                                break;
                            // Permanental Renderer colors are not tracked; they are written once
                            // through SetBuffRendererColor and give way to higher-priority tracked
                            // colors.
                            case ColorTimes.Permanental:
                                SetBuffRendererColor(colorName);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stops and forgets every tracked entry with this name. The base color is reset only when
        /// the list becomes empty.
        /// </summary>
        public void StopMaterialColor(ColorNames colorName)
        {
            RemoveRendererColor(colorName);
        }

        /// <summary>
        /// Hands the name to the blend helper whatever the data's Type; the XCharacterColor built
        /// here is not stored.
        /// </summary>
        public void StartBlendColor(ColorNames colorName)
        {
            ColorData data = JsonDataManager.FindColorDataClone(colorName);
            if (data != null)
            {
                XCharacterColor colorInfo = new XCharacterColor(colorName);
                colorInfo.CallbackDespawn = OnStopColorCoroutine;

                if (blendRenderer != null)
                {
                    blendRenderer.TrySetBlendColor(colorName);
                }
            }
        }

        /// <summary>
        /// Applies the color unless a tracked entry with another name outranks it, in which case
        /// that entry's color is shown. With isReset true, the base color is reset instead of
        /// applied. For a name not in the list, a temporary XCharacterColor supplies the data.
        /// </summary>
        public void SetBuffRendererColor(ColorNames newColorName, bool isReset = false)
        {
            if (newColorName == ColorNames.None)
            {
                return;
            }

            ColorData newColorData = JsonDataManager.FindColorDataClone(newColorName);
            var colorInfo = FindRendererColorInfo(newColorName);
            if (colorInfo == null)
            {
                colorInfo = new XCharacterColor(newColorName);
            }

            bool isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
            if (!isPriority)
            {
                if (isReset == false)
                {
                    SetColor(newColorData.Color);
                }
                else
                {
                    ResetColor();
                }
            }
        }

        /// <summary>
        /// Skips entries with the same name and returns true at the first entry with a strictly
        /// higher priority, after showing that entry's color as a side effect. For example, with A
        /// at priority 2 and B at 5, checking A shows B's color and returns true; equal priorities
        /// return false.
        /// </summary>
        private bool CheckHigherPriorityRendererColor(ColorNames newColorName, ColorTimes newColorTime, int newPriority)
        {
            if (m_rendererColors.Count > 0)
            {
                for (int i = 0; i < m_rendererColors.Count; i++)
                {
                    // 현재 컬러이면 넘어간다.
                    if (m_rendererColors[i].Name == newColorName)
                    {
                        continue;
                    }

                    int colorPriority = m_rendererColors[i].Data.Priority;
                    if (colorPriority > newPriority)
                    {
                        var firstColor = m_rendererColors[i].Data;
                        SetColor(firstColor.Color);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs through CallbackDespawn when a color coroutine ends; removal is by reference, so
        /// another entry of the same name stays.
        /// </summary>
        protected void OnStopColorCoroutine(XCharacterColor colorInfo)
        {
            if (m_rendererColors.Contains(colorInfo))
            {
                m_rendererColors.Remove(colorInfo);
            }
        }

        protected XCharacterColor FindRendererColorInfo(ColorNames colorName)
        {
            for (int i = 0; i < m_rendererColors.Count; i++)
            {
                if (m_rendererColors[i].Name == colorName)
                {
                    return m_rendererColors[i];
                }
            }
            return null;
        }

        // 일정 시간 동안 색깔 변경
        protected IEnumerator ProcessRendererColorDuration(XCharacterColor colorInfo)
        {
            // Shows the color at the start if nothing outranks it, then waits Duration. It resets
            // only if nothing outranks it and no other entry of the same name is still tracked, so
            // an overlapping copy keeps the color.
            bool isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
            if (!isPriority)
            {
                SetColor(colorInfo.Data.Color);
            }

            // 색깔 변경 시간
            yield return new WaitForSeconds(colorInfo.Data.Duration);

            isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
            if (!isPriority && m_rendererColors.Find(c => c != colorInfo && c.Name == colorInfo.Name) == null)
            {
                ResetColor();
            }

            // Clearing the handle marks the entry finished before the callback removes it from
            // m_rendererColors.
            colorInfo.ColorCoroutine = null;
            colorInfo.CallbackDespawn?.Invoke(colorInfo);
        }

        // 지속 시간까지 #초 간격으로 컬러 변경
        protected IEnumerator ProcessRendererColorInterval(XCharacterColor colorInfo)
        {
            // Each cycle shows the color for Interval seconds and the base color for RestTime
            // seconds, and at least one full cycle always runs. With Interval 0.25, RestTime 0.25
            // and Duration 1, the cycles end at 0.5 and 1.0, and the loop exits because 1 > 1.0 is
            // false. A Duration of 0 or less repeats until RemoveRendererColor stops it.
            float elapsedTime = 0.0f;

            var loop = true;
            while (loop)
            {
                bool isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
                if (!isPriority)
                {
                    SetColor(colorInfo.Data.Color);
                }

                // 색깔 유지 시간
                yield return new WaitForSeconds(colorInfo.Data.Interval);
                elapsedTime += colorInfo.Data.Interval;

                isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
                if (!isPriority)
                {
                    ResetColor();
                }

                // 쉬는 시간
                yield return new WaitForSeconds(colorInfo.Data.RestTime);
                elapsedTime += colorInfo.Data.RestTime;

                if (colorInfo.Data.Duration > 0)
                {
                    loop = colorInfo.Data.Duration > elapsedTime;
                }
                else
                {
                    loop = true;
                }
            }

            {
                // A final reset happens unless a higher-priority entry now holds the color.
                bool isPriority = CheckHigherPriorityRendererColor(colorInfo.Data.Name, colorInfo.Data.Times, colorInfo.Data.Priority);
                if (!isPriority)
                {
                    ResetColor();
                }
            }

            colorInfo.ColorCoroutine = null;
            colorInfo.CallbackDespawn?.Invoke(colorInfo);
        }

        protected void RemoveRendererColor(ColorNames newColorName)
        {
            // Matches are copied first with FindAll, so m_rendererColors can be changed inside the
            // loop.
            var list = m_rendererColors.FindAll(c => c.Name == newColorName);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ColorCoroutine != null)
                {
                    StopCoroutine(list[i].ColorCoroutine);
                    list[i].ColorCoroutine = null;
                    // A stopped coroutine never reaches its callback, so the entry is removed
                    // directly below.
                    list[i].CallbackDespawn = null;
                }
                m_rendererColors.Remove(list[i]);
            }

            // 다 해제 되었을떄 색상 초기화
            if (m_rendererColors.Count == 0)
            {
                ResetColor();
            }
        }

        /// <summary>
        /// Toggles the main renderer when present and every child renderer.
        /// </summary>
        public override void SetEnabled(bool enabled)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = enabled;
            }

            if (spriteRendererChildren != null)
            {
                for (int i = 0; i < spriteRendererChildren.Length; i++)
                {
                    spriteRendererChildren[i].enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Hides the sprites, waits until the end of the current frame, then shows them again.
        /// </summary>
        protected IEnumerator ProcessEnalbedRendererNextFrame()
        {
            SetEnabled(false);
            yield return new WaitForEndOfFrame();

            SetEnabled(true);
        }

        public virtual void ResetNoWeapon(int maxNoWeapon)
        {
        }

        public virtual void SetNoWeapon(int noWeapon)
        {
        }

        public virtual bool CheckHigherNoWeapon(int value)
        {
            return false;
        }

        public virtual void SetFlipX(float velocityX)
        {
            // Only negative velocity flips the sprite; zero or positive velocity leaves it
            // unflipped.
            spriteRenderer.flipX = (velocityX < 0.0f) ? true : false;
        }

        public virtual void RefreshWeaponEmission()
        {
        }
    }
}
