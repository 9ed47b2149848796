/*
 * Shows one enhancement line on a card: the line's first TID, the owned level read from enhance
 * data, and the data for the next level to buy. LoadFirstEnhanceData must run before Initialize or
 * any refresh, since every display reads m_firstEnhanceTID and Level. Select and Deselect swap
 * between the highlighted and plain looks. TryDecision checks the lock flag and balance, and
 * Decision buys one level and redraws. Lock and Unlock restyle the card and set the flag that
 * TryDecision reads.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCWeaponEnhanceCandidateCard : XBehaviour
	{
		public const string WeaponEnhanceIconFrameTextureNameFormat = "core_icon_frame_{0}";

		public const string WeaponEnhanceIconTextureNameFormat = "icon_{0}_{1}";

		public const string SelectedBackgroundTextureNameFormat = "core_info_select_{0}";

		public int Index;

		public CanvasGroup CardCanvasGroup;

		public UCBaseImage SelectedBackgroundImage;

		public UCBaseImage BackgroundImage;

		public UCBaseImage[] InlineImages;

		public UCBaseImage PriceBackground;

		public UCEnhanceCandidateIcon[] EnhanceIcons;

		public UCWeaponText WeaponEnhanceNameText;

		public UCWeaponText[] WeaponEnhanceDescTexts;

		public UCCurrency CurrencyPrice;

		public Animator UIAnimator;

		public GameObject LockedGroup;

		public UCBaseText LockedText;

		private int m_firstEnhanceTID;

		[SerializeField]
		private int m_currentEnhanceTID;

		/// <summary>
		/// Owned level, cached in LoadFirstEnhanceData and raised by AddEnhance; the icon and
		/// description methods re-read the level from enhance data instead.
		/// </summary>
		private int Level;

		private int m_descriptionShowCount;

		private bool m_isLocked;

		private bool m_useCustomCurrency;

		private WeaponEnhanceData m_firstEnhanceData;

		private WeaponEnhanceData m_currentEnhanceData;

		/// <summary>
		/// Reads the current TID, not m_isLocked: it is true when the current TID is 0, and Lock
		/// and Unlock do not change it.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return m_currentEnhanceTID == 0;
			}
		}

		/// <summary>
		/// The current TID is first + Level, held at first + 4 once Level is 5: a first TID of 300
		/// with Level 2 loads 302, and with Level 5 it loads 304.
		/// </summary>
		public void LoadFirstEnhanceData(EnhanceNames enhanceName)
		{
			m_firstEnhanceTID = WeaponEx.GetFirstEnhanceTID(enhanceName);
			m_firstEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(m_firstEnhanceTID);
			Level = GameApp.data.enhance.GetLevel(m_firstEnhanceTID);
			if (Level == 5)
			{
				LoadCurrentEnhanceData(m_firstEnhanceTID + Level - 1);
			}
			else
			{
				LoadCurrentEnhanceData(m_firstEnhanceTID + Level);
			}
		}

		public void LoadCurrentEnhanceData(int enhanceTID)
		{
			m_currentEnhanceTID = enhanceTID;
			m_currentEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(enhanceTID);
		}

		public void SetDescShowCount(int descriptionShowCount)
		{
			m_descriptionShowCount = descriptionShowCount;
			RefreshDescription();
		}

		public void Initialize()
		{
			RefreshIcons();
			RefreshName();
			RefreshCurrencyPrice();
			DeselectedIcons();
			DeselectDescription();
		}

		/// <summary>
		/// Icon i shows level + i, so with level 2 two icons read 2 and 3.
		/// </summary>
		private void RefreshIcons()
		{
			int level = GameApp.data.enhance.GetLevel(m_firstEnhanceTID);
			for (int i = 0; i < EnhanceIcons.Length; i++)
			{
				EnhanceIcons[i].SetIcon(m_firstEnhanceData.WeaponName, m_firstEnhanceData.Name);
				EnhanceIcons[i].SetLevel(level + i);
			}
		}

		/// <summary>
		/// The second icon appears only while the line is below max level and at level 1 or more.
		/// </summary>
		private void SelectedIcons()
		{
			if (EnhanceIcons.Length > 1)
			{
				if (GameApp.data.enhance.CheckMaxLevel(m_firstEnhanceTID))
				{
					EnhanceIcons[1].SetActive(false);
					return;
				}
				int level = GameApp.data.enhance.GetLevel(m_firstEnhanceTID);
				EnhanceIcons[1].SetActive(level != 0);
			}
		}

		private void DeselectedIcons()
		{
			if (EnhanceIcons.Length > 1)
			{
				EnhanceIcons[1].SetActive(false);
			}
		}

		private void RefreshName()
		{
			if (WeaponEnhanceNameText != null)
			{
				WeaponEnhanceNameText.SetWeaponEnhance(m_firstEnhanceTID);
			}
			SetNameColor(ColorEx.ToTextColor(m_firstEnhanceData.WeaponName));
		}

		private void SetNameColor(Color color)
		{
			if (WeaponEnhanceNameText != null)
			{
				WeaponEnhanceNameText.SetColor(color);
			}
		}

		private void RefreshDescription()
		{
			for (int i = 0; i < WeaponEnhanceDescTexts.Length; i++)
			{
				WeaponEnhanceDescTexts[i].SetActive(i < m_descriptionShowCount);
			}
		}

		/// <summary>
		/// Rows below the owned level are unlocked, and the row at the owned level is marked
		/// selected while still locked. With level 2, rows 0 and 1 are unlocked, row 2 is selected,
		/// and rows 3 and up are locked. Row i shows TID first + i.
		/// </summary>
		private void SelectDescription()
		{
			int level = GameApp.data.enhance.GetLevel(m_firstEnhanceTID);
			for (int i = 0; i < WeaponEnhanceDescTexts.Length; i++)
			{
				WeaponEnhanceDescTexts[i].IsLocked = (i >= level);
				WeaponEnhanceDescTexts[i].IsSelected = (i == level);
				WeaponEnhanceDescTexts[i].SetWeaponEnhance(m_firstEnhanceTID + i);
			}
		}

		private void DeselectDescription()
		{
			int level = GameApp.data.enhance.GetLevel(m_firstEnhanceTID);
			for (int i = 0; i < WeaponEnhanceDescTexts.Length; i++)
			{
				WeaponEnhanceDescTexts[i].IsLocked = (i >= level);
				WeaponEnhanceDescTexts[i].IsSelected = false;
				WeaponEnhanceDescTexts[i].SetWeaponEnhance(m_firstEnhanceTID + i);
			}
		}

		/// <summary>
		/// Copies currency and price from the current level's data. Once the overload below has
		/// run, the flag stays set because nothing here clears it, so this method then does
		/// nothing.
		/// </summary>
		public void SetCurrencyPrice()
		{
			if (m_useCustomCurrency)
			{
				return;
			}
			if (m_currentEnhanceData != null)
			{
				CurrencyPrice.Name = m_currentEnhanceData.BuyingCurrency;
				CurrencyPrice.Value = m_currentEnhanceData.BuyingPrice;
			}
		}

		public void SetCurrencyPrice(CurrencyNames currencyName, int price)
		{
			CurrencyPrice.Name = currencyName;
			CurrencyPrice.Value = price;
			m_useCustomCurrency = true;
		}

		/// <summary>
		/// At Level 5 the price area shows the level-max string with no icon. With no current data
		/// it shows no icon and null text.
		/// </summary>
		public void RefreshCurrencyPrice()
		{
			if (Level == 5)
			{
				CurrencyPrice.DeactivateIcon();
				CurrencyPrice.SetText(StringGetter.GetLevelMax());
				CurrencyPrice.ResetTextColor();
				return;
			}
			if (m_currentEnhanceData != null)
			{
				CurrencyPrice.ActivateIcon();
				CurrencyPrice.RefreshCurrencyIcon();
				CurrencyPrice.RefreshText();
				CurrencyPrice.RefreshFontColor();
			}
			else
			{
				CurrencyPrice.DeactivateIcon();
				CurrencyPrice.SetText(null);
			}
		}

		/// <summary>
		/// Formats the NPCNeedAffinity string with a speaker name and Index + 1 as its two
		/// arguments.
		/// </summary>
		public void RefreshLockText()
		{
			if (LockedText != null)
			{
				string format = JsonDataManager.FindStringClone("NPCNeedAffinity");
				string speakerName = StringGetter.GetSpeakerName(NpcNames.Hank.ToString());
				string arg = StringGetter.ToErrorString(Index + 1);
				string text = string.Format(format, speakerName, arg);
				LockedText.SetText(text);
			}
		}

		public void Select()
		{
			UIAnimator.UpdateAnimatorTriggerIfExists("Select");
			SelectedBackgroundImage.gameObject.SetActive(true);
			SelectedIcons();
			SelectDescription();
		}

		public void Deselect()
		{
			UIAnimator.UpdateAnimatorTriggerIfExists("Deselect");
			SelectedBackgroundImage.gameObject.SetActive(false);
			DeselectedIcons();
			DeselectDescription();
		}

		/// <summary>
		/// A locked card fails with no feedback. A failed currency check plays Failed and turns the
		/// price red. A true result leaves the purchase to Decision.
		/// </summary>
		public bool TryDecision()
		{
			if (m_isLocked)
			{
				return false;
			}
			if (GameApp.data.currency.TryUse(CurrencyPrice.Name, CurrencyPrice.Value))
			{
				return true;
			}
			UIAnimator.UpdateAnimatorTriggerIfExists("Failed");
			CurrencyPrice.SetTextColor(Color.red);
			return false;
		}

		/// <summary>
		/// Checks neither m_isLocked nor the balance; those checks are in TryDecision. AddEnhance
		/// must run before LoadCurrentEnhanceData so the new data is one level up: at Level 2 it
		/// adds first + 2, Level becomes 3, and first + 3 is loaded.
		/// </summary>
		public void Decision()
		{
			if (!GameApp.data.enhance.CheckMaxLevel(m_firstEnhanceTID))
			{
				UIAnimator.UpdateAnimatorTriggerIfExists("Decision");
				GameApp.data.currency.Use(CurrencyPrice.Name, CurrencyPrice.Value);
				AddEnhance();
				LoadCurrentEnhanceData(m_firstEnhanceTID + Level);
				SelectedIcons();
				RefreshIcons();
				SelectDescription();
				SetCurrencyPrice();
				RefreshCurrencyPrice();
			}
		}

		private void AddEnhance()
		{
			GameApp.data.enhance.Add(m_firstEnhanceTID + Level);
			Level++;
		}

		/// <summary>
		/// Grays the name and price background and swaps the card sprites to the Normal grade where
		/// they load. It also locks every icon and shows the lock message. Unlock reverses this
		/// with Active grade sprites and a fixed hex color.
		/// </summary>
		public void Lock()
		{
			m_isLocked = true;
			WeaponEnhanceNameText.SetColor(Color.gray);
			Sprite gradeBackground = SpriteEx.GetGradeBackground(Grades.Normal);
			if (gradeBackground != null)
			{
				BackgroundImage.SetSprite(gradeBackground);
			}
			gradeBackground = SpriteEx.GetGradeOutline(Grades.Normal);
			if (gradeBackground != null)
			{
				SelectedBackgroundImage.SetSprite(gradeBackground);
			}
			gradeBackground = SpriteEx.GetGradeInline(Grades.Normal);
			if (gradeBackground != null)
			{
				for (int i = 0; i < InlineImages.Length; i++)
				{
					InlineImages[i].SetSprite(gradeBackground);
				}
			}
			PriceBackground.SetColor(Color.gray);
			for (int j = 0; j < EnhanceIcons.Length; j++)
			{
				EnhanceIcons[j].ActivateLock();
			}
			RefreshLockText();
			LockedGroup.SetActive(true);
		}

		public void Unlock()
		{
			m_isLocked = false;
			if (m_firstEnhanceData != null)
			{
				WeaponEnhanceNameText.SetColor(ColorEx.ToTextColor(m_firstEnhanceData.WeaponName));
			}
			Sprite gradeBackground = SpriteEx.GetGradeBackground(Grades.Active);
			if (gradeBackground != null)
			{
				BackgroundImage.SetSprite(gradeBackground);
			}
			gradeBackground = SpriteEx.GetGradeOutline(Grades.Active);
			if (gradeBackground != null)
			{
				SelectedBackgroundImage.SetSprite(gradeBackground);
			}
			gradeBackground = SpriteEx.GetGradeInline(Grades.Active);
			if (gradeBackground != null)
			{
				for (int i = 0; i < InlineImages.Length; i++)
				{
					InlineImages[i].SetSprite(gradeBackground);
				}
			}
			PriceBackground.SetColor(ColorEx.HexToColor("734B00"));
			for (int j = 0; j < EnhanceIcons.Length; j++)
			{
				EnhanceIcons[j].DeactiveLock();
			}
			LockedGroup.SetActive(false);
		}
	}
}
