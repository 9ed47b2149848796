/*
 * Shows a row of ammo icons by setting each animator's IsUse and IsReload bools, one animator per
 * round slot. OnStart marks every slot used and hides the animators' game objects, so the row
 * stays hidden until SetActiveRenderer(true) is called. SetAmmo sets the used and unused slots all
 * at once. ReloadOnlyOne and ReloadOneByOne switch slots into the reload state. SetInvisible and
 * SetVisible hide or restore the row by disabling animators and tinting renderers, without
 * deactivating any objects.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class UCAmmo : XBehaviour
    {
        public Animator[] AmmoAnimators;
        public SpriteRenderer[] AmmoRenderers;

        protected override void OnStart()
        {
            base.OnStart();

            SetAmmo(0);
            SetActiveRenderer(false);
        }

        /// <summary>
        /// Toggles the animators' game objects, not the AmmoRenderers entries.
        /// </summary>
        public void SetActiveRenderer(bool value)
        {
            int count = AmmoAnimators.Length;
            for (int i = 0; i < count; i++)
            {
                AmmoAnimators[i].gameObject.SetActive(value);
            }
        }

        public void SetAmmo(int remainingAmmo)
        {
            int count = AmmoAnimators.Length;
            for (int i = 0; i < count; i++)
            {
                // Slots below remainingAmmo stay unused. With 5 animators, SetAmmo(2) leaves slots
                // 0 and 1 unused and marks slots 2 to 4 used; reload is cleared on every slot.
                if (i < remainingAmmo)
                {
                    AmmoAnimators[i].SetBool("IsUse", false);
                }
                else
                {
                    AmmoAnimators[i].SetBool("IsUse", true);
                }

                AmmoAnimators[i].SetBool("IsReload", false);
            }
        }

        public void ReloadOnlyOne(int index)
        {
            // Indices past the end are ignored.
            if (index < AmmoAnimators.Length)
            {
                AmmoAnimators[index].SetBool("IsUse", false);
                AmmoAnimators[index].SetBool("IsReload", true);
            }
        }

        public void ReloadOneByOne()
        {
            StartCoroutine(ProcessReload());
        }
        private IEnumerator ProcessReload()
        {
            for (int i = 0; i < AmmoAnimators.Length; i++)
            {
                // The wait comes before each slot, so with 5 animators the last slot switches
                // about 0.5 seconds after the call.
                yield return new WaitForSeconds(0.1f);
                AmmoAnimators[i].SetBool("IsUse", false);
                AmmoAnimators[i].SetBool("IsReload", true);
            }
        }


        public void SetInvisible()
        {
            if (AmmoAnimators != null)
            {
                int count = AmmoAnimators.Length;
                for (int i = 0; i < count; i++)
                {
                    AmmoAnimators[i].enabled = false;
                }
            }

            if (AmmoRenderers != null)
            {
                int count = AmmoRenderers.Length;
                for (int i = 0; i < count; i++)
                {
                    AmmoRenderers[i].color = Color.clear;
                }
            }
        }

        public void SetVisible()
        {
            if (AmmoAnimators != null)
            {
                int count = AmmoAnimators.Length;
                for (int i = 0; i < count; i++)
                {
                    AmmoAnimators[i].enabled = true;
                }
            }

            if (AmmoRenderers != null)
            {
                int count = AmmoRenderers.Length;
                for (int i = 0; i < count; i++)
                {
                    AmmoRenderers[i].color = Color.white;
                }
            }
        }
    }
}
