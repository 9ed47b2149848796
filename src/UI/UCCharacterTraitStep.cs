/*
 * Fills this step's cards with the current character's traits that match TraitType and Step, in
 * data order. Then every card runs SetUp. TraitType must be set before Setup, since it drives the
 * filter.
 */
using System;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterTraitStep : XBehaviour
	{
		public CharacterTraitTypes TraitType;
		public int Step;

		public UCCharacterTraitCard[] Cards;

		private int CurrentCharacterTID
		{
			get
			{
				return GameApp.data.character.CurrentCharacterTID;
			}
		}

		public void Setup()
		{
			CharacterTraitData[] datas = Data.JsonDataManager.GetCharacterTraitDatasClone(CurrentCharacterTID);

			// Counts filled cards and gives the next free card index.
			int cardNum = 0;
			for (int i = 0; i < datas.Length; i++)
			{
				if (datas[i].Type == TraitType)
				{
					if (datas[i].Step == Step)
					{
						// Traits past the card count are dropped; cards without a match get
						// TraitNames.None below.
						if (Cards.Length > cardNum)
						{
							Cards[cardNum++].TraitName = datas[i].Name;
						}
					}
				}
			}

			for (int i = 0; i < Cards.Length; i++)
			{
				if (i >= cardNum)
				{
					Cards[i].TraitName = TraitNames.None;
				}
				// SetUp runs on every card, including those set to None.
				Cards[i].SetUp();
			}
		}
	}
}
