/*
 * Pickup that restores Amount mana, rather than Value, and becomes acquirable once homing toward
 * the player starts.
 */
using UnityEngine;

namespace ObmeRix
{
	public class ManaFood : DropObject
	{
		public int Amount;

		protected void Start()
		{
			m_type = DropObjectTypes.ManaFood;
		}

		public override void Apply()
		{
			if (m_isAquirable)
			{
				base.Apply();

				m_isAquirable = false;
				CharacterManager.playerCharacter.MyVital.RecoveryMana(Amount);
				Despawn();
			}
		}

		protected override void HandleMove()
		{
			if (m_accelerateMovement != null)
			{
				m_isAquirable = true;
			}
		}
	}

}
