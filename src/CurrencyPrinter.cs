/*
 * Grants currency straight into the player's wallet from the drop data named by Name, without
 * spawning any pickups. It then sets the sprite to the granted currency's icon and fires the
 * animator's "Spawn" trigger.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class CurrencyPrinter : XBehaviour
	{
		public DropObjectNames Name;
		private DropObjectData m_data;
		[SerializeField] private Animator m_animator;
		[SerializeField] private SpriteRenderer m_spriteRenderer;

		public void Activate()
		{
			m_data = JsonDataManager.FindDropObjectDataClone(Name);

			XGacha gacha = new();

			// 뽑기를 사용하는 경우 
			if (m_data.UseGacha)
			{
				// With gacha, exactly one entry is chosen by its weight. Without it, every entry
				// is granted and probabilities are ignored, so the icon ends up as the last
				// currency entry's.
				gacha.Set(m_data.Probabilities);
				AddCurrency(gacha.Pick());
			}
			else
			{
				// 뽑기를 사용하지 않는 경우 
				for (int i = 0; i < m_data.Types.Length; i++)
				{
					AddCurrency(i);
				}
			}

			AnimatiorExtension.UpdateAnimatorTriggerIfExists(m_animator, "Spawn");
		}

		protected void AddCurrency(int index)
		{
			// Entries whose type is not Currency are skipped; the full TotalValues amount is
			// added, with no split into pieces.
			if (m_data.Types[index] == DropObjectTypes.Currency)
			{
				CurrencyNames name = m_data.Currencies[index];
				int value = m_data.TotalValues[index];
				m_spriteRenderer.SetPixelCurrencyIcon(name);
				GameApp.data.currency.Add(name, value);
			}
		}
	}
}
