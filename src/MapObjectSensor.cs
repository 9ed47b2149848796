/*
 * Player-proximity sensor for a MapObject. When the player enters, it shows an interaction prompt
 * and a price prompt if allowed. When the player leaves, it hides them and notifies the owner and
 * the inspector events. IsSense is true only while an interaction was spawned on entry. It is
 * cleared on exit and when the player character dies. OnStart subscribes to the death event and
 * OnRelease unsubscribes, so the two must stay paired.
 */
using UnityEngine;

namespace ObmeRix
{
	public class MapObjectSensor : XSensor
	{
		public MapObject Owner;

		public bool IsSense;

		public XEvent OnEnterSensorCallback;

		public XEvent OnExitSensorCallback;

		public override SensorTypes SensorType => SensorTypes.MapObject;

		protected override void OnInit()
		{
			base.OnInit();
			// An Owner assigned in the inspector takes precedence over the parent search.
			if (Owner == null)
			{
				Owner = this.FindFirstParentCompnent<MapObject>();
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
			if (UseSpawnPriceInteractionAtStart)
			{
				// Owner is read here without a null check.
				SpawnPriceInteraction(Owner.Currency, Owner.Price);
			}
		}

		protected override void OnRelease()
		{
			base.OnRelease();
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
		}

		private void OnPlayerCharacterDied()
		{
			IsSense = false;
			DespawnInteraction();
		}

		public override void OnEnterPlayerSensor()
		{
			// The interaction spawns only if the owner exists and is not yet operated.
			if (TrySpawnInteraction())
			{
				SpawnInteraction();
				Owner.OnEnterPlayerSensor();
				IsSense = true;
				if (OnEnterSensorCallback != null)
				{
					OnEnterSensorCallback.Invoke();
				}
			}
			// The price prompt is decided separately, so it can appear even when the interaction
			// check fails.
			if (TrySpawnPriceInteraction() && UseSpawnPriceInteractionOnEnter)
			{
				SpawnPriceInteraction(Owner.Currency, Owner.Price);
			}
		}

		public override void OnExitPlayerSensor()
		{
			ResetSense();
			DespawnInteraction();
			if (UseSpawnPriceInteractionOnEnter)
			{
				DespawnPriceInteraction();
			}
			if (Owner != null)
			{
				Owner.OnExitPlayerSensor();
			}
			if (OnExitSensorCallback != null)
			{
				OnExitSensorCallback.Invoke();
			}
		}

		public override MapObject GetMapObject()
		{
			return Owner;
		}

		public void ResetSense()
		{
			IsSense = false;
		}

		public override bool TrySpawnInteraction()
		{
			if (Owner == null)
			{
				return false;
			}
			if (Owner.IsOperated)
			{
				return false;
			}
			return base.TrySpawnInteraction();
		}

		/// <summary>
		/// A price prompt needs an owner that is active in the hierarchy and has a currency other
		/// than None and a price above zero.
		/// </summary>
		public override bool TrySpawnPriceInteraction()
		{
			if (BlockPriceInteraction)
			{
				return false;
			}
			if (Owner == null)
			{
				return false;
			}
			if (!Owner.ActiveInHierarchy)
			{
				return false;
			}
			if (Owner.Currency == CurrencyNames.None)
			{
				return false;
			}
			if (Owner.Price <= 0)
			{
				return false;
			}
			return true;
		}

		public override void DespawnPriceInteraction()
		{
			// With UseInfiniteOperation the price prompt stays visible after the player leaves.
			if (!Owner.UseInfiniteOperation)
			{
				base.DespawnPriceInteraction();
			}
		}
	}
}
