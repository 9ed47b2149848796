/*
 * Drives a trait grid: directional input moves a selected index over Cards, skipping invalid
 * slots. Each move focuses that card, unfocuses the rest and points the Information panel at its
 * trait. Deciding and upgrading go through Information first, then refresh cards, points and
 * currency, and a successful Upgrade ends by calling Decide.
 */
using UnityEngine;
using DG.Tweening;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix.UI
{
	public class DialogCharacterTrait : XDialog
	{
		public UCCharacterTraitCard[] Cards;

		public UCCharacterTraitTypeCard[] TypeCards;

		public UCCharacterTraitUnlockLevel[] Unlocks;

		public UCCharacterTraitPoint Point;

		public UCCharacterTraitInformation Information;

		public UCCurrency Currency;

		public override DialogNames DialogName => DialogNames.CharacterTrait;

		protected void LateUpdate()
		{
			if (!m_isDecided)
			{
				this.UpdateInput();
			}
		}

		/// <summary>
		/// Scans leftward from the clamped index to the first valid card; at index 0, or with no
		/// valid card to the left, the selection stays put.
		/// </summary>
		protected override void MoveLeft()
		{
			int num = Mathf.Clamp(m_selectedIndex - 1, 0, Cards.Length - 1);
			if (m_selectedIndex != num)
			{
				for (int i = num; i >= 0; i--)
				{
					if (CheckIsVaildCard(i))
					{
						m_selectedIndex = i;
						m_isMove = true;
						break;
					}
				}
			}
		}

		protected override void MoveRight()
		{
			int num = Mathf.Clamp(m_selectedIndex + 1, 0, Cards.Length - 1);
			if (m_selectedIndex != num)
			{
				for (int i = num; i < Cards.Length; i++)
				{
					if (CheckIsVaildCard(i))
					{
						m_selectedIndex = i;
						m_isMove = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Treats Cards as rows of 11: from index 15 it tests 4 and stops, since 4 - 11 is
		/// negative; indexes 0 to 10 never move up.
		/// </summary>
		protected override void MoveUp()
		{
			if (m_selectedIndex > 10)
			{
				int num = m_selectedIndex - 11;
				if (m_selectedIndex != num)
				{
					for (int i = num; i >= 0; i -= 11)
					{
						if (CheckIsVaildCard(i))
						{
							m_selectedIndex = i;
							m_isMove = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Steps down by 11 and takes the first valid card; with 33 cards, index 5 tests 16 then
		/// 27, and only indexes below 21 can move.
		/// </summary>
		protected override void MoveDown()
		{
			if (m_selectedIndex < Cards.Length - 12)
			{
				int num = m_selectedIndex + 11;
				if (m_selectedIndex != num)
				{
					for (int i = num; i < Cards.Length; i += 11)
					{
						if (CheckIsVaildCard(i))
						{
							m_selectedIndex = i;
							m_isMove = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The new card is focused before the others are cleared, and the base move handling runs
		/// last.
		/// </summary>
		protected override void OnMove()
		{
			SelectedCard();
			UnselectedCard();
			base.OnMove();
		}

		/// <summary>
		/// Once Information accepts, every card recomputes its icon color and decided mark, not
		/// only the selected one.
		/// </summary>
		protected override void Decide()
		{
			if (Information != null && Information.TryDecide())
			{
				Information.Decide();
				OnSeclet();
				for (int i = 0; i < this.Cards.Length; i++)
				{
					this.Cards[i].RefreshIconColor();
				}
			}
		}

		protected override bool TryUpgrade()
		{
			if (Information != null && Information.TryUpgrade())
			{
				SetUpgradeProgressBarFillAmount();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Information upgrades and its bar resets to 0 first; then points, the selected card and
		/// its success effect refresh, hold input resets, and Decide runs last.
		/// </summary>
		protected override void Upgrade()
		{
			base.Upgrade();
			if (Information != null)
			{
				Information.Upgrade();
				Information.SetUpgradeProgressBarFillAmount(0f);
				if (Currency != null)
				{
					Currency.RefreshText();
				}
			}
			RefreshPassivePoint();
			RefreshSelectedCard();
			SuccessSelectedCard();
			ResetHold();
			OnSucessed();
			Decide();
		}

		private void SetUpgradeProgressBarFillAmount()
		{
			if (Information != null)
			{
				Information.SetUpgradeProgressBarFillAmount(UICommand.upgradeRate);
			}
		}

		public override void Open()
		{
			base.Open();
			this.m_selectedIndex = 1;
		}

		public override void Setup(object[] param)
		{
			for (int i = 0; i < TypeCards.Length; i++)
			{
				TypeCards[i].Setup();
			}

			for (int i = 0; i < Unlocks.Length; i++)
			{
				Unlocks[i].Setup();
			}

			if (Point != null)
			{
				Point.Refresh();
			}

			SelectedCard();
			UnselectedCard();

			if (Currency != null)
			{
				Currency.RefreshText();
			}
		}


		private void PlayCardDecisionFailure()
		{
			if (Cards.Length > m_selectedIndex)
			{
				this.Cards[m_selectedIndex].Failure();
			}
		}

		private void SelectedCard()
		{
			if (Cards.Length > m_selectedIndex)
			{
				this.Cards[m_selectedIndex].Select();
			}
			Information.TraitName = Cards[m_selectedIndex].TraitName;
			Information.Setup();
		}

		private void UnselectedCard()
		{
			for (int i = 0; i < Cards.Length; i++)
			{
				if (i != m_selectedIndex)
				{
					this.Cards[i].Unselect();
				}
			}
		}

		private void RefreshPassivePoint()
		{
			if (Point != null)
			{
				Point.Refresh();
			}
		}

		private void RefreshSelectedCard()
		{
			if (Cards.Length > m_selectedIndex)
			{
				this.Cards[m_selectedIndex].Refresh();
			}
		}

		private void SuccessSelectedCard()
		{
			if (Cards.Length > m_selectedIndex)
			{
				this.Cards[m_selectedIndex].Success();
			}
		}

		/// <summary>
		/// A slot counts only if the index lies within Cards and that card has a nonzero trait.
		/// </summary>
		private bool CheckIsVaildCard(int index)
		{
			return (index >= 0 && Cards.Length > index && Cards[index].IsVaild());
		}
	}
}
