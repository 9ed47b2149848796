/*
 * Currency pickup that adds Value of its currency to the wallet on Apply, or to the port's collect
 * count on Collect. Either path needs m_isAquirable and clears it, so a coin counts only once. For
 * gems, SetValue also picks a sprite by amount.
 */
using UnityEngine;

namespace ObmeRix
{
	public class DropCurrency : DropObject
	{
		public CurrencyNames Name;

		public Sprite Gem1Sprite;
		public Sprite Gem10Sprite;

		protected void Start()
		{
			m_type = DropObjectTypes.Currency;
		}

		public override void Apply()
		{
			if (m_isAquirable)
			{
				base.Apply();

				m_isAquirable = false;
				GameApp.data.currency.Add(Name, Value);
				Despawn();
			}
		}

		public override void Collect()
		{
			if (m_isAquirable)
			{
				m_isAquirable = false;
				GameApp.port.AddCollectCount(Name, Value);
				Despawn();
			}
		}

		/// <summary>
		/// base.OnSpawn leaves the flag false when there is a movement component, so pickup opens
		/// once homing toward the player begins.
		/// </summary>
		protected override void HandleMove()
		{
			if (m_accelerateMovement != null)
			{
				m_isAquirable = true;
			}
		}

		public override void SetValue(int value)
		{
			Value = value;
			SetGemSprite();
		}

		protected void SetGemSprite()
		{
			if (Name == CurrencyNames.Gem && m_renderer != null)
			{
				// Amounts of 10 or more show the 10-gem sprite and smaller amounts show the 1-gem
				// sprite; a missing sprite leaves the current one.
				if (10 <= Value)
				{
					if (Gem10Sprite != null)
					{
						m_renderer.SetSprite(Gem10Sprite);
					}
				}
				else
				{
					if (Gem1Sprite != null)
					{
						m_renderer.SetSprite(Gem1Sprite);
					}
				}
			}
		}
	}

}
