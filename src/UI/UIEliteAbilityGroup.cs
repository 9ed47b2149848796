/*
 * Turns buff icon slots on and off: Add and Remove act only on the first slot whose BuffName
 * matches, and a buff with no slot is ignored.
 */
namespace ObmeRix.UI
{
	public class UIEliteAbilityGroup : XBehaviour
	{
		public UIEliteAbility[] Abilities;

        public void DeactiveAll()
        {
            for (int i = 0; i < Abilities.Length; i++)
            {
                Abilities[i].Deactivate();
            }
        }

        public void Add(BuffNames buffName)
        {
            for (int i = 0; i < Abilities.Length; i++)
            {
                if (Abilities[i].BuffName == buffName)
                {
                    // The sprite is reloaded before the slot is shown, so the visible icon follows
                    // the matched name.
                    Abilities[i].Set(buffName);
                    Abilities[i].Activate();
                    break;
                }
            }
        }

		public void Remove(BuffNames buffName)
		{
			for (int i = 0; i < Abilities.Length; i++)
			{
				if (Abilities[i].BuffName == buffName)
				{
					Abilities[i].Deactivate();
					break;
				}
			}
		}
	}
}
