/*
 * Drives the panel for one character trait, named by TraitName. Setup loads the trait's static
 * data into DataTrait. Refresh then reads the player's owned trait into InfoTrait, which is null
 * when the trait is not owned, recomputes the price and redraws every widget from those two
 * objects. Upgrade is meant to follow a true TryUpgrade. It spends m_price, creates the trait
 * record for the current character if needed, raises the level and refreshes. TryDecide and Decide
 * put this trait into the preset slot that matches its type and step.
 */
using System;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterTraitInformation : XBehaviour
	{
		/// <summary>
		/// The {0} is filled with the trait's Type enum to build the localization key for the block
		/// notice.
		/// </summary>
		private const string TRAIT_NOTICE_FORMAT = "CharacterTrait_Block_Notice_{0}";

		public TraitNames TraitName;
		public UCBaseImage TraitNameBackground;
		public UCBaseText TraitNameText;
		public UCBaseText TraitLevelText;
		public UCBaseText TraitMaxLevelText;
		public UCBaseImage TraitIcon;
		public UCBaseImage Lock;
		[Space(20)]
		public UCBaseImage CurrencyBackground;
		public UCBaseText CurrencyPurposeText;
		public UCCurrency Currency;
		[Space(20)]
		public UCBaseText TraitDescText;
		public UCBaseText WarningText;
		[Space(20)]
		public Transform InputGroup;
		public UIProgressBar UpgradeProgressBar;
		public UIInputIcon InputIcon;
		public UCBaseText InputText;
		public UCBaseText HoldText;
		[Space(20)]
		public Transform BlockGroup;
		public UCBaseText BlockNoticeText;

		private int CurrentCharacterTID
		{
			get
			{
				return GameApp.data.character.CurrentCharacterTID;
			}
		}

		/// <summary>
		/// Static trait row: price, price step, max level, unlock level, currency, type, step and
		/// block flag.
		/// </summary>
		CharacterTraitData DataTrait;
		/// <summary>
		/// The player's owned trait state, or null when the trait has not been acquired yet.
		/// </summary>
		ObmeRix.Data.Game.XCharacterTrait InfoTrait;

		System.Text.StringBuilder m_stringBuilder = new System.Text.StringBuilder();

		public void Setup()
		{
			DataTrait = Data.JsonDataManager.FindCharacterTraitDataClone(TraitName);
			Refresh();
		}

		public void SetUpgradeProgressBarFillAmount(float upgradeRate)
		{
			if (UpgradeProgressBar != null)
			{
				UpgradeProgressBar.SetFillAmount(upgradeRate);
			}
		}

		/// <summary>
		/// Price of the next upgrade, computed by RefreshPrice on every Refresh.
		/// </summary>
		int m_price;

		/// <summary>
		/// Depends on m_price, so Setup or a prior Refresh must have run first.
		/// </summary>
		public bool TryUpgrade()
		{
			return CheckLevelUp(m_price);
		}

		public void Upgrade()
		{
			// 재화 소비
			GameApp.data.currency.Use(DataTrait.Currency, m_price);

			// 스텟 강화
			if (!GameApp.data.trait.ContainsKey(TraitName))
			{
				// The trait record is created for the current character before Upgrade is called
				// on it.
				GameApp.data.trait.Add(CurrentCharacterTID, TraitName);
			}
			GameApp.data.trait.Upgrade(TraitName);

			// Refresh recomputes m_price from the new level, so the next TryUpgrade checks the
			// higher price.
			Refresh();
		}

		public bool TryDecide()
		{
			// Traits that are not owned can never be put into a preset.
			if (InfoTrait == null)
			{
				return false;
			}

			int characterTraitType = BitConvert.Enum32ToInt(DataTrait.Type);
			int traitStep = DataTrait.Step;
			int currentTrait = GameApp.data.trait.GetTraitInPreset(characterTraitType, traitStep);
			// Returns false when this trait already fills its type-and-step slot, so re-selecting
			// it is not treated as a change.
			if (currentTrait == DataTrait.TID)
			{
				return false;
			}

			return true;
		}

		public void Decide()
		{
			if (InfoTrait != null)
			{
				int characterTraitType = BitConvert.Enum32ToInt(DataTrait.Type);
				GameApp.data.trait.SetTraitInPreset(characterTraitType, DataTrait.Step, DataTrait.TID);
			}
		}

		#region Internal
		/// <summary>
		/// Order matters: InfoTrait and m_price must be current before the level, warning, input
		/// and currency widgets read them.
		/// </summary>
		private void Refresh()
		{
			InfoTrait = GameApp.data.trait.Find(TraitName);

			RefreshPrice();
			SetTraitNameText(StringGetter.GetTraitName(TraitName));
			SetTraitNameBackground();
			RefreshTraitIconColor();
			SetTraitIconSprite();
			RefreshLock();
			RefreshTraitLevelText();
			RefreshTraitDescText();
			RefreshTraitWarningText();
			RefreshTraitBlock();
			RefreshTraitInput();
			RefreshCurrency();
		}

		/// <summary>
		/// Checks run in order: blocked, character level too low, already at max level, and finally
		/// whether the currency covers the cost. Owned traits are checked against the level-based
		/// price; unowned ones against the base price.
		/// </summary>
		private bool CheckLevelUp(int price)
		{
			// 차단
			if (DataTrait.IsBlock)
			{
				return false;
			}

			// 레벨 확인
			if (DataTrait.UnlockCharacterLevel > GameApp.data.character.Level)
			{
				return false;
			}

			if (InfoTrait != null)
			{
				// 최대 레벨 확인
				if (InfoTrait.Level >= DataTrait.MaxLevel)
				{
					return false;
				}

				// 재화 확인
				if (!GameApp.data.currency.TryUse(DataTrait.Currency, price))
				{
					return false;
				}
			}
			else
			{
				// 재화 확인
				if (!GameApp.data.currency.TryUse(DataTrait.Currency, DataTrait.Price))
				{
					return false;
				}
			}

			return true;
		}
		#endregion Internal

		#region Price
		private void RefreshPrice()
		{
			if (DataTrait != null)
			{
				// 가격 = 초기 가격 + (추가 가격 * (현재 레벨 - 1)
				m_price = DataTrait.Price;
				if (InfoTrait != null)
				{
					// Example: Price 100, AddPrice 50, owned at level 3 gives 100 + 50*2 = 200; at
					// level 1 it stays 100.
					m_price = m_price + (DataTrait.AddPrice * (InfoTrait.Level - 1));
				}
			}
		}
		#endregion Price

		#region Name
		private void SetTraitNameText(string content)
		{
			if (TraitNameText != null)
			{
				TraitNameText.SetText(content);
			}
		}

		private void SetTraitNameBackground()
		{
			if (TraitNameBackground != null && DataTrait != null)
			{
				TraitNameBackground.SetColor(ColorEx.ToColor(DataTrait.Type, 0.5f));
			}
		}
		#endregion Name

		#region Level
		private void RefreshTraitLevelText()
		{
			// Three display cases for owned traits: level 0 in gray with the max shown, Max in
			// yellow with the max text cleared, otherwise the level in yellow over white text.
			if (InfoTrait != null)
			{
				// 0
				if (InfoTrait.Level == 0)
				{
					SetTraitLevelText(0.ToString());
					SetTraitMaxLevelText(DataTrait.MaxLevel.ToString());
					SetTraitLevelTextColor(Color.gray);
				}
				// Max
				else if (InfoTrait.Level >= DataTrait.MaxLevel)
				{
					SetTraitLevelText("Max");
					SetTraitMaxLevelText(null);
					SetTraitLevelTextColor(Color.yellow);
				}
				// Normal
				else
				{
					SetTraitLevelText(StringGetter.ToColorString(InfoTrait.Level, Color.yellow));
					SetTraitMaxLevelText(DataTrait.MaxLevel.ToString());
					SetTraitLevelTextColor(Color.white);
				}
			}
			else
			{
				if (DataTrait != null)
				{
					SetTraitLevelText(0.ToString());
					SetTraitMaxLevelText(DataTrait.MaxLevel.ToString());
					SetTraitLevelTextColor(Color.gray);
				}
			}
		}

		private void SetTraitLevelText(string content)
		{
			if (TraitLevelText != null)
			{
				TraitLevelText.SetText(content);
			}
		}

		private void SetTraitMaxLevelText(string content)
		{
			if (TraitMaxLevelText != null)
			{
				TraitMaxLevelText.SetText(content);
			}
		}

		private void SetTraitLevelTextColor(Color color)
		{
			if (TraitLevelText != null)
			{
				TraitLevelText.SetColor(color);
			}
		}
		#endregion Level

		#region Desc
		private void RefreshTraitDescText()
		{
			if (InfoTrait != null)
			{
				SetTraitDescText(InfoTrait.Level, DataTrait.MaxLevel);
			}
			else
			{
				if (DataTrait != null)
				{
					SetTraitDescText(0, DataTrait.MaxLevel);
				}
			}
		}

		private void SetTraitDescText(int currentLevel, int maxLvel)
		{
			if (TraitDescText != null)
			{
				m_stringBuilder.Clear();

				// The description values come from the current level, so level 0 uses the level-0
				// values.
				float[] values = CharacterTraitEx.GetValuesForString(TraitName, currentLevel);

				string contentDesc = StringGetter.GetSelectedTraitDesc(TraitName, values);
				if (!string.IsNullOrEmpty(contentDesc))
				{
					// At level 0 the label reads as level 1 and both lines use the disabled style,
					// as a preview of the first upgrade.
					if (currentLevel == 0)
					{
						string key = StringGetter.GetLevel(currentLevel + 1);
						m_stringBuilder.AppendLine(StringGetter.ToDisableString(key));
						m_stringBuilder.Append(StringGetter.ToDisableString(contentDesc));
					}
					else
					{
						string key = StringGetter.GetColorLevel(currentLevel);
						m_stringBuilder.AppendLine(key);
						m_stringBuilder.Append(contentDesc);
					}
				}

				// An empty description leaves the builder empty, so the text is cleared.
				TraitDescText.SetText(m_stringBuilder.ToString());
			}
		}
		#endregion Desc

		#region Warning
		private void RefreshTraitWarningText()
		{
			// 최고 레벨
			if (InfoTrait != null && DataTrait.MaxLevel <= InfoTrait.Level)
			{
				SetTraitWarningText(null);
			}
			// 해금 레벨
			else if (DataTrait.UnlockCharacterLevel > GameApp.data.character.Level)
			{
				string contentLocked = string.Format(Data.JsonDataManager.FindStringClone("Warning_CharacterBelowLevel"), DataTrait.UnlockCharacterLevel);
				SetTraitWarningText(contentLocked);
			}
			// 조건
			else if (!GameApp.data.trait.CheckConditionTrait(DataTrait.TID))
			{
				SetTraitWarningText(null);
			}
			// 재화
			else if (!GameApp.data.currency.TryUse(DataTrait.Currency, DataTrait.Price))
			{
				string contentLackOfGoods = Data.JsonDataManager.FindStringClone("Warning_LackOfGoods");
				SetTraitWarningText(contentLackOfGoods);
			}
			else
			{
				SetTraitWarningText(null);
			}
		}

		private void SetTraitWarningText(string content)
		{
			if (WarningText != null)
			{
				WarningText.SetText(content);
			}
		}
		#endregion Warning

		#region Block
		private void RefreshTraitBlock()
		{
			if (BlockGroup != null)
			{
				// The block group is shown or hidden on every refresh; the notice text is set only
				// when blocked.
				BlockGroup.gameObject.SetActive(DataTrait.IsBlock);
			}
			if (DataTrait.IsBlock && BlockNoticeText != null)
			{
				string contentKey = string.Format(TRAIT_NOTICE_FORMAT, DataTrait.Type);
				string contentValue = Data.JsonDataManager.FindStringClone(contentKey);
				BlockNoticeText.SetText(contentValue);
			}
		}
		#endregion Block

		#region Input
		/// <summary>
		/// The early returns leave InputGroup in whatever active state it had before. Only the
		/// paths that reach the end set it.
		/// </summary>
		private void RefreshTraitInput()
		{
			// 언락된 캐릭터 레벨이 높을 경우
			if (DataTrait.UnlockCharacterLevel > GameApp.data.character.Level)
			{
				return;
			}

			// 조건이 충족이 안 된 경우
			if (!GameApp.data.trait.CheckConditionTrait(DataTrait.TID))
			{
				if (InfoTrait != null)
				{
					return;
				}
			}
			else
			{
				// 잔여 포인트 확인
				if (GameApp.data.trait.Point < 1)
				{
					return;
				}

				// 재화 확인
				if (!GameApp.data.currency.TryUse(DataTrait.Currency, DataTrait.Price))
				{
					return;
				}
			}

			// An owned trait below max level, or any unowned trait that gets this far, shows the
			// Upgrade input; owned at max hides it.
			if (InfoTrait != null)
			{
				if (InfoTrait.Level < DataTrait.MaxLevel)
				{
					InputGroup.gameObject.SetActive(true);
					SetTraitInputText(Data.JsonDataManager.FindStringClone("Upgrade"));
				}
				else
				{
					InputGroup.gameObject.SetActive(false);
				}
			}
			else
			{
				InputGroup.gameObject.SetActive(true);
				SetTraitInputText(Data.JsonDataManager.FindStringClone("Upgrade"));
			}
		}

		private void SetTraitInputText(string content)
		{
			if (InputText != null)
			{
				InputText.SetText(content);
			}
		}
		#endregion Input

		#region Icon
		private void SetTraitIconSprite()
		{
			Sprite sprite = SpriteEx.GetTraitSprite(TraitName);
			if (TraitIcon != null)
			{
				if (sprite != null)
				{
					TraitIcon.SetActive(true);
					TraitIcon.SetSprite(sprite);
				}
				else
				{
					TraitIcon.SetActive(false);
				}
			}
		}

		private void DeactiveTraitIconSprite()
		{
			if (TraitIcon != null)
			{
				TraitIcon.SetActive(false);
			}
		}

		private void RefreshTraitIconColor()
		{
			// Owned traits use their type color; unowned ones are tinted gray.
			if (InfoTrait != null)
			{
				SetTraitIconColor(ColorEx.ToColor(DataTrait.Type));
			}
			else
			{
				GrayTraitIconColor();
			}
		}

		private void SetTraitIconColor(Color color)
		{
			if (TraitIcon != null)
			{
				TraitIcon.SetColor(color);
			}
		}

		private void GrayTraitIconColor()
		{
			if (TraitIcon != null)
			{
				TraitIcon.SetColor(Color.gray);
			}
		}
		#endregion Icon

		#region Currency
		private void RefreshCurrency()
		{
			// At max level the price widgets are hidden, since there is nothing more to buy.
			if (InfoTrait != null)
			{
				if (InfoTrait.Level >= DataTrait.MaxLevel)
				{
					DeactivateCurrency();
					return;
				}
			}

			if (DataTrait.Currency != CurrencyNames.None)
			{
				ActivateCurrency();
				SetCurrency(DataTrait.Currency);
			}
			else
			{
				DeactivateCurrency();
			}
		}

		private void SetCurrency(CurrencyNames currency)
		{
			if (Currency != null)
			{
				Currency.Name = currency;
				Currency.RefreshCurrencyIcon();
				Currency.SetText(m_price.ToString());

				// White when the currency check passes for m_price, red when it fails.
				if (GameApp.data.currency.TryUse(currency, m_price))
				{
					Currency.SetTextColor(Color.white);
				}
				else
				{
					Currency.SetTextColor(Color.red);
				}
			}
		}

		private void ActivateCurrency()
		{
			if (CurrencyBackground != null)
			{
				CurrencyBackground.SetActive(true);
			}
			if (CurrencyPurposeText != null)
			{
				CurrencyPurposeText.SetActive(true);
			}
			if (Currency != null)
			{
				Currency.SetActive(true);
			}
		}

		private void DeactivateCurrency()
		{
			if (CurrencyBackground != null)
			{
				CurrencyBackground.SetActive(false);
			}
			if (CurrencyPurposeText != null)
			{
				CurrencyPurposeText.SetActive(false);
			}
			if (Currency != null)
			{
				Currency.SetActive(false);
			}
		}
		#endregion Currency

		#region Lock
		private void RefreshLock()
		{
			if (DataTrait == null)
			{
				return;
			}

			// The lock shows only for an unowned trait whose unlock level is above the character's
			// level.
			if (InfoTrait != null)
			{
				DeactivateLock();
			}
			else
			{
				// 해금 레벨 확인
				if (DataTrait.UnlockCharacterLevel <= GameApp.data.character.Level)
				{
					DeactivateLock();
				}
				else
				{
					ActivateLock();
				}
			}
		}

		private void ActivateLock()
		{
			if (Lock != null)
			{
				Lock.SetActive(true);
			}
		}

		private void DeactivateLock()
		{
			if (Lock != null)
			{
				Lock.SetActive(false);
			}
		}
		#endregion Lock
	}
}
