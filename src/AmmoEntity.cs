/*
 * Writes the ammo label and count onto the attack's cooldown bar. Both texts are cleared when no
 * ammo is loaded, a localized "Infinity" label shows at 999 or more loaded, and otherwise the
 * remaining-ammo count shows.
 */
using ObmeRix.Data;

namespace ObmeRix
{
	public class AmmoEntity : XAmmoEntity
	{
		public override void SetAmmoText()
		{
			if (AttackEntity == null || AttackEntity.CooldownProgressBar == null)
			{
				return;
			}

			if (LoadedAmmos == 0)
			{
				AttackEntity.CooldownProgressBar.SetAmmoText(null);
				AttackEntity.CooldownProgressBar.SetCountText(null);
				return;
			}

			if (LoadedAmmos >= 999)
			{
				AttackEntity.CooldownProgressBar.SetAmmoText(JsonDataManager.FindStringClone("Infinity"));
				AttackEntity.CooldownProgressBar.SetCountText(null);
				return;
			}

			AttackEntity.CooldownProgressBar.SetAmmoText(null);

			// Remaining counts below 1 are formatted with ToErrorString rather than ToString.
			if (m_remainingAmmos < 1)
			{
				AttackEntity.CooldownProgressBar.SetCountText(m_remainingAmmos.ToErrorString());
				return;
			}

			AttackEntity.CooldownProgressBar.SetCountText(m_remainingAmmos.ToString());
		}
	}
}
