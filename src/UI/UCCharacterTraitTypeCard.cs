/*
 * Groups the steps of one trait type. Setup hands its TraitType to each step before that step runs
 * its own Setup.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterTraitTypeCard : XBehaviour
	{
		public CharacterTraitTypes TraitType;
		public UCCharacterTraitStep[] PassiveSteps;

		private int CurrentCharacterTID
		{
			get
			{
				return GameApp.data.character.CurrentCharacterTID;
			}
		}

		public void Setup()
		{
			if (PassiveSteps != null)
			{
				for (int i = 0; i < PassiveSteps.Length; i++)
				{
					// The type is assigned first because the step's Setup filters traits by it.
					PassiveSteps[i].TraitType = TraitType;
					PassiveSteps[i].Setup();
				}
			}
		}

		/// <summary>
		/// Returns the first step whose Step matches, or null if none does.
		/// </summary>
		public UCCharacterTraitStep GetStep(int step)
		{
			for (int i = 0; i < PassiveSteps.Length; i++)
			{
				if (PassiveSteps[i].Step == step)
				{
					return PassiveSteps[i];
				}
			}
			return null;
		}
	}
}
