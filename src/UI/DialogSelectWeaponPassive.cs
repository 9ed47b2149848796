/*
 * Drives a two-column picker over the current weapon's passives, pairing card i with
 * WeaponPassives[i] of a cloned WeaponData. Setup loads the weapon, picks the starting row from
 * the current passive TID, refreshes every card and then equips that row. Move methods only change
 * m_selectedIndex or m_selectedType and set m_isMove. Decide equips or upgrades, and OnMove
 * redraws every card's highlight and contents from game data.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// Dialog listing a weapon's passives. Up and down pick a passive (a row each); left and right
	/// switch between column 0, which equips, and column 1, which upgrades.
	/// </summary>
	public class DialogSelectWeaponPassive : XDialog
	{
		public List<UCWeaponPassiveCandidateCard> WeaponPassiveCandidates = new List<UCWeaponPassiveCandidateCard>();

		public WeaponNames WeaponName;

		private WeaponData m_weaponData;

		public const string kWeaponPassiveIconTextureNameFormat = "weapon_lsymbol_{0}";

		public UCCurrency Currency;

		/// <summary>
		/// Column choice: 0 highlights passives and equips on Decide, 1 highlights price buttons
		/// and upgrades. MoveLeft and MoveRight clamp it to 0..1, and Setup resets it to 0.
		/// </summary>
		private int m_selectedType;

		public override DialogNames DialogName
		{
			get
			{
				return DialogNames.SelectWeaponPassive;
			}
		}

		/// <summary>
		/// Rebuilds the list from child cards on each init, in hierarchy order, so that order
		/// decides which card shows which passive.
		/// </summary>
		protected override void OnInit()
		{
			base.OnInit();
			if (WeaponPassiveCandidates == null)
			{
				WeaponPassiveCandidates = new List<UCWeaponPassiveCandidateCard>();
			}
			WeaponPassiveCandidates.Clear();
			UCWeaponPassiveCandidateCard[] componentsInChildren = GetComponentsInChildren<UCWeaponPassiveCandidateCard>();
			WeaponPassiveCandidates.AddRange(componentsInChildren);
		}

		protected void LateUpdate()
		{
			UpdateInput();
		}

		public override void Close()
		{
			// The closed event goes out before base.Close runs the close callbacks and hides the
			// dialog.
			GlobalEvent.Send(GlobalEventType.UI_DIALOG_SELECT_WEAPON_ENHANCE_CLOSED);
			base.Close();
		}

		public override void Setup(object[] param)
		{
			WeaponName = GameApp.data.weapon.CurrentWeaponName;
			m_weaponData = JsonDataManager.FindWeaponDataClone(WeaponName);
			// The row is the current passive TID modulo 10, lowered by one unless it is 0: a TID
			// of 23 gives row 2, while TIDs of 20 and 21 both give row 0.
			m_selectedIndex = GameApp.data.weapon.CurrentWeaponPassiveTID % 10;
			if (m_selectedIndex > 0)
			{
				m_selectedIndex--;
			}
			m_selectedType = 0;
			if (WeaponPassiveCandidates != null && m_weaponData != null)
			{
				for (int i = 0; i < WeaponPassiveCandidates.Count; i++)
				{
					// A card past the weapon's passives is hidden.
					if (WeaponPassiveCandidates[i] != null)
					{
						WeaponPassiveCandidates[i].SetActive(m_weaponData.WeaponPassives.Length > i);
					}
					if (m_weaponData.WeaponPassives.Length > i && WeaponPassiveCandidates[i] != null)
					{
						WeaponPassiveCandidates[i].Refresh(WeaponName, m_weaponData.WeaponPassives[i]);
					}
				}
			}
			if (Currency != null)
			{
				Currency.RefreshText();
			}
			ExecuteDecisionEquip();
		}

		protected override void MoveUp()
		{
			int num = Mathf.Max(0, m_selectedIndex - 1);
			if (m_selectedIndex != num)
			{
				m_selectedIndex = num;
				m_isMove = true;
			}
		}

		protected override void MoveDown()
		{
			// Needs m_weaponData from Setup. With no passives the bound is -1, so the index
			// becomes -1 and no card matches it.
			int num = Mathf.Min(m_weaponData.WeaponPassives.Length - 1, m_selectedIndex + 1);
			if (m_selectedIndex != num)
			{
				m_selectedIndex = num;
				m_isMove = true;
			}
		}

		protected override void MoveLeft()
		{
			int num = Mathf.Max(0, m_selectedType - 1);
			if (m_selectedType != num)
			{
				m_selectedType = num;
				m_isMove = true;
			}
		}

		protected override void MoveRight()
		{
			int num = Mathf.Min(1, m_selectedType + 1);
			if (m_selectedType != num)
			{
				m_selectedType = num;
				m_isMove = true;
			}
		}

		protected override void Decide()
		{
			if (m_selectedType == 0)
			{
				ExecuteDecisionEquip();
			}
			else if (m_selectedType == 1)
			{
				ExecuteDecisionUpgrade();
			}
		}

		protected void ExecuteDecisionEquip()
		{
			// Only the selected card is asked to equip. If equipping fails, the method returns
			// before touching the other cards or redrawing. If the index matches no card, this
			// loop does nothing and every card is unequipped below.
			for (int i = 0; i < WeaponPassiveCandidates.Count; i++)
			{
				if (i == m_selectedIndex)
				{
					if (!WeaponPassiveCandidates[i].DecisionEquip())
					{
						OnFailed();
						return;
					}
					OnSeclet();
					break;
				}
			}
			// DecisionUnequip only plays an icon animation, so this loop changes no game data.
			for (int j = 0; j < WeaponPassiveCandidates.Count; j++)
			{
				if (j != m_selectedIndex)
				{
					WeaponPassiveCandidates[j].DecisionUnequip();
				}
			}
			OnMove();
		}

		protected void ExecuteDecisionUpgrade()
		{
			// On success the cards are redrawn so levels and prices show the new data. On failure
			// nothing is redrawn.
			for (int i = 0; i < WeaponPassiveCandidates.Count; i++)
			{
				if (i == m_selectedIndex)
				{
					if (WeaponPassiveCandidates[i].DecisionUpgrade())
					{
						OnSucessed();
						OnMove();
						return;
					}
					OnFailed();
					break;
				}
			}
		}

		protected override void OnMove()
		{
			base.OnMove();
			for (int i = 0; i < WeaponPassiveCandidates.Count; i++)
			{
				if (m_selectedType == 0)
				{
					WeaponPassiveCandidates[i].DeselectButton();
					if (m_selectedIndex == i)
					{
						WeaponPassiveCandidates[i].SelectPassive();
					}
					else
					{
						WeaponPassiveCandidates[i].DeselectPassive();
					}
				}
				else
				{
					WeaponPassiveCandidates[i].DeselectPassive();
					if (m_selectedIndex == i)
					{
						WeaponPassiveCandidates[i].SelectButton();
					}
					else
					{
						WeaponPassiveCandidates[i].DeselectButton();
					}
				}
				// Card i shows WeaponPassives[i]; a card past the weapon's passives is left as it is.
				if (m_weaponData.WeaponPassives.Length > i)
				{
					WeaponPassiveCandidates[i].Refresh(WeaponName, m_weaponData.WeaponPassives[i]);
				}
			}
		}

		protected override void OnSucessed()
		{
			base.OnSucessed();
			// When the weapon data reports exactly one passive after a successful upgrade, the
			// selected card is also equipped, which redraws once before ExecuteDecisionUpgrade's
			// own OnMove.
			if (GameApp.data.weapon.CurrentWeaponPassiveCount == 1)
			{
				ExecuteDecisionEquip();
			}
		}
	}
}
