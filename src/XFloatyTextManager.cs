/*
 * Spawns floating text prefabs for damage numbers, plain text and currency amounts under the
 * in-game VFX canvas, and moves them each physics step. Every spawn goes through SpawnPrefab,
 * which returns null when the floaty-text setting is off or the canvas is missing. The clone is
 * then attached to its target with SetFollow and finished in one of the CreateAndSetupFloaty
 * overloads. Those overloads add the text to FloatyTexts and register a despawn callback that
 * removes it again, so a text leaves the list when it despawns. Other code reaches the manager
 * through the static Instance set in OnInit.
 */
using System.Collections.Generic;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class XFloatyTextManager : XBehaviour
    {
        /// <summary>
        /// Holds the last manager to run OnInit; it is null until then.
        /// </summary>
        public static XFloatyTextManager Instance;

        protected override void OnInit()
        {
            base.OnInit();
            Instance = this;
        }

        private void FixedUpdate()
        {
            for (int i = 0; i < FloatyTexts.Count; i++)
            {
                // Movement runs in FixedUpdate, so each registered text advances once per physics
                // step rather than once per frame.
                FloatyTexts[i].Move();
            }
        }

        private void Register(XFloatyText floatyText)
        {
            // Guards against double registration, so a text is moved only once per step even if it
            // is set up twice.
            if (!FloatyTexts.Contains(floatyText))
            {
                FloatyTexts.Add(floatyText);
            }
        }

        private void Unregister(XFloatyText floatyText)
        {
            if (FloatyTexts.Contains(floatyText))
            {
                FloatyTexts.Remove(floatyText);
            }
        }

        private GameObject SpawnPrefab(string prefabName)
        {
            if (!GameApp.data.setting.ShowFloatyText)
            {
                return null;
            }

            var vfxOrder = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (vfxOrder == null)
            {
                return null;
            }

            return ResourceManager.SpawnPrefab(prefabName, vfxOrder.transform);
        }

        public XFloatyText SpawnDamage(int damage, XFloatyText.FontTypes fontType, Transform parent)
        {
            // Zero damage spawns nothing and returns null, as does a disabled setting or a missing
            // canvas.
            if (damage != 0)
            {
                GameObject clone = SpawnPrefab("UIDamageFloatyText");
                if (clone != null)
                {
                    SetFollow(clone, parent);
                    return CreateAndSetupFloaty(clone, fontType, damage);
                }
            }

            return null;
        }

        public void SpawnContent(Transform parent, string text)
        {
            GameObject clone = SpawnPrefab("UIFloatyText");
            if (clone != null)
            {
                SetFollow(clone, parent);
                CreateAndSetupFloaty(clone, text);
            }
        }

        /// <summary>
        /// Same as SpawnContent, but returns the component, or null when nothing was spawned.
        /// </summary>
        public XFloatyText RegisterSpawnContent(Transform parent, string text)
        {
            GameObject clone = SpawnPrefab("UIFloatyText");
            if (clone != null)
            {
                SetFollow(clone, parent);
                return CreateAndSetupFloaty(clone, text);
            }

            return null;
        }

        public void SpawnCurrency(Transform parent, int value, CurrencyNames currency)
        {
            GameObject clone = SpawnPrefab("UICurrencyFloatyText");
            if (clone != null)
            {
                SetFollow(clone, parent);
                // The currency icon and amount are filled in before CreateAndSetupFloaty, which
                // then applies the Content font and registers the text.
                SetCurrency(clone, value, currency);
                CreateAndSetupFloaty(clone);
            }
        }

        private void SetFollow(GameObject clone, Transform parent)
        {
            UIFollowObject follow = clone.GetComponent<UIFollowObject>();
            if (follow != null)
            {
                follow.Setup(parent);
                // A clone without a UIFollowObject is left where it spawned.
                follow.Follow();
            }
        }

        private void SetCurrency(GameObject clone, int value, CurrencyNames currency)
        {
            UCCurrency ucCurrency = clone.GetComponent<UCCurrency>();
            if (ucCurrency != null)
            {
                ucCurrency.Name = currency;
                ucCurrency.RefreshCurrencyIcon();
                ucCurrency.SetText(value.ToString());
            }
        }

        public void ResetFollowObject(Transform target)
        {
            for (int i = 0; i < FloatyTexts.Count; i++)
            {
                // Passes target on to every registered text; what each one does with it is up to
                // XFloatyText.
                FloatyTexts[i].ResetFollowObject(target);
            }
        }

        private XFloatyText CreateAndSetupFloaty(GameObject clone)
        {
            XFloatyText floatyText = clone.GetComponent<XFloatyText>();
            if (floatyText != null)
            {
                floatyText.ResetPosition();
                floatyText.SetFontType(XFloatyText.FontTypes.Content);
                Register(floatyText);
                // The lambda captures floatyText, so the right entry is unregistered when its
                // despawn fires.
                floatyText.AutoDespawn.RegisterCallbackDespawn(() =>
                {
                    Unregister(floatyText);
                });
            }

            return floatyText;
        }

        private XFloatyText CreateAndSetupFloaty(GameObject clone, XFloatyText.FontTypes fontType, int number)
        {
            XFloatyText floatyText = clone.GetComponent<XFloatyText>();
            if (floatyText != null)
            {
                floatyText.ResetPosition();
                floatyText.SetNumber(number);
                floatyText.SetFontType(fontType);
                Register(floatyText);
                floatyText.AutoDespawn.RegisterCallbackDespawn(() =>
                {
                    Unregister(floatyText);
                });
            }

            return floatyText;
        }

        private XFloatyText CreateAndSetupFloaty(GameObject clone, string text)
        {
            XFloatyText floatyText = clone.GetComponent<XFloatyText>();
            if (floatyText != null)
            {
                floatyText.ResetPosition();
                floatyText.SetText(text);
                floatyText.SetFontType(XFloatyText.FontTypes.Content);
                // Only text floaties get this punch scale; damage and currency floaties do not.
                floatyText.PunchScaleShort1Rewind();
                Register(floatyText);
                floatyText.AutoDespawn.RegisterCallbackDespawn(() =>
                {
                    Unregister(floatyText);
                });
            }

            return floatyText;
        }

        /// <summary>
        /// Holds the registered texts; Register fills it and the despawn callbacks empty it.
        /// </summary>
        public List<XFloatyText> FloatyTexts = new List<XFloatyText>();
    }
}
