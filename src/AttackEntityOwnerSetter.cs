/*
 * Each time the global player-character-spawned event fires, this hands the current player
 * character to the linked AttackEntity as its owner. It registers and unregisters through the base
 * class's hooks.
 */
using UnityEngine;

namespace ObmeRix
{
	public class AttackEntityOwnerSetter : XBehaviour
	{
		public AttackEntity AttackEntity;

		protected override void RegisterGlobalEvent()
		{
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
		}

		protected override void UnregisterGlobalEvent()
		{
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
		}

		private void OnPlayerCharacterSpawned()
		{
			AttackEntity.SetOwner(CharacterManager.playerCharacter);
		}
	}
}
