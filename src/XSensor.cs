/*
 * Serves as the base for objects in the world that the player's sensor can detect, and it manages
 * the prompts that appear while the player is near. Each sensor registers itself with
 * SensorManager on start. Colliders are matched by identity through CompareCollider, and Lock and
 * Unlock turn detection off and on by toggling the box collider. Subclasses override the Try
 * methods to gate prompts and override GetNPC or GetMapObject to expose what they wrap. Prompts
 * are spawned through ResourceManager and kept in fields, so a second spawn call is ignored or
 * turned into an update.
 */
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// Marked serializable so this parameterless UnityEvent can be assigned in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class OnCollisionCallback : UnityEvent
    {

    }

    public abstract class XSensor : XBehaviour
    {
        public enum SensorTypes
        {
            None,
            MapObject,
            NPC,
        }

        public BoxCollider2D BoxCollider2D;
        /// <summary>
        /// String key used for the prompt text; SpawnInteraction prefers it over InteractionContent
        /// whenever it is non-empty.
        /// </summary>
        public string InteractionTitle = "Interaction_Operate";
        public string InteractionContent;
        public Transform InteractionOffset;
        public Transform PriceInteractionOffset;

        public UIInteraction Interaction;
        public UIInteraction Interaction2;
        public UIPriceInteraction PriceInteraction;

        public bool BlockInteraction;
        public bool BlockPriceInteraction;
        public bool UseSpawnPriceInteractionAtStart;
        public bool UseSpawnPriceInteractionOnEnter;

        /// <summary>
        /// Defaults to None; subclasses override it to report their kind.
        /// </summary>
        public virtual SensorTypes SensorType => SensorTypes.None;

        protected override void OnStart()
        {
            base.OnStart();
            // Registration happens on start, so a sensor is not known to SensorManager before its
            // first OnStart.
            SensorManager.Instance.Add(this);
        }

        public virtual void OnEnterPlayerSensor()
        {

        }

        public virtual void OnExitPlayerSensor()
        {

        }

        public bool CompareCollider(Collider2D collider)
        {
            // A sensor without a collider never matches, even when the argument is also null.
            if (BoxCollider2D == null)
            {
                return false;
            }

            return BoxCollider2D == collider;
        }

        /// <summary>
        /// Disables only the collider, so prompts that are already spawned stay visible.
        /// </summary>
        public void Lock()
        {
            if (BoxCollider2D != null)
            {
                BoxCollider2D.enabled = false;
            }
        }

        public void Unlock()
        {
            if (BoxCollider2D != null)
            {
                BoxCollider2D.enabled = true;
            }
        }

        public virtual NPC GetNPC()
        {
            return null;
        }

        public virtual MapObject GetMapObject()
        {
            return null;
        }

        public virtual bool TrySpawnInteraction()
        {
            if (BlockInteraction)
            {
                return false;
            }

            return true;
        }

        public void SetInteractionTextStringKey(string key)
        {
            InteractionTitle = key;

            if (Interaction != null)
            {
                Interaction.SetTextStringKey(InteractionTitle);
            }
        }

        public void SetInteractionText(string content)
        {
            // Clearing the title makes SpawnInteraction fall back to the plain content, which is
            // stored even when a live prompt is changed directly, for the next SpawnInteraction.
            InteractionTitle = null;
            InteractionContent = content;

            if (Interaction != null)
            {
                Interaction.SetText(content);
            }
        }

        public void SpawnInteraction()
        {
            // Spawns only when no prompt exists. A title key wins over plain content, and with
            // both empty nothing is spawned. The prompt is anchored to the player's
            // InteractionPoint rather than to InteractionOffset.
            if (Interaction == null)
            {
                if (!string.IsNullOrEmpty(InteractionTitle))
                {
                    Interaction = ResourceManager.SpawnInteraction(InteractionTitle, CharacterManager.playerCharacter.InteractionPoint);
                }
                else if (!string.IsNullOrEmpty(InteractionContent))
                {
                    Interaction = ResourceManager.SpawnInteraction(null, CharacterManager.playerCharacter.InteractionPoint);
                    Interaction.SetText(InteractionContent);
                }
            }
        }

        public virtual void DespawnInteraction()
        {
            if (Interaction != null)
            {
                ResourceManager.Despawn(Interaction.gameObject);
                // Clearing the field lets a later SpawnInteraction create a fresh prompt.
                Interaction = null;
            }
        }

        public void PunchScale1Interaction()
        {
            if (Interaction != null)
            {
                Interaction.PunchScale1Rewind();
            }
        }

        public virtual bool TrySpawnPriceInteraction()
        {
            return !BlockPriceInteraction;
        }

        public void SpawnPriceInteraction(CurrencyNames currency, int price)
        {
            // An existing prompt is updated in place, before the None and zero checks. A price of
            // 0 therefore still reaches an existing prompt but never spawns a new one.
            if (PriceInteraction != null)
            {
                ChangePriceInteraction(currency, price);
                return;
            }

            if (currency == CurrencyNames.None)
            {
                return;
            }

            if (price == 0)
            {
                return;
            }

            // Placed at PriceInteractionOffset, unlike the text prompt, which follows the player.
            PriceInteraction = ResourceManager.SpawnPriceInteraction(currency, price, PriceInteractionOffset);
        }

        public virtual void DespawnPriceInteraction()
        {
            if (PriceInteraction != null)
            {
                ResourceManager.Despawn(PriceInteraction.gameObject);
                PriceInteraction = null;
            }
        }

        public void PressPriceInteraction()
        {
            if (PriceInteraction != null)
            {
                PriceInteraction.AnimationPress();
            }
        }

        public void ChangePriceInteraction(CurrencyNames currency, int price)
        {
            if (PriceInteraction != null)
            {
                // Does nothing when no price prompt is spawned, so callers must spawn first.
                PriceInteraction.SetPrice(currency, price);
            }
        }
    }
}
