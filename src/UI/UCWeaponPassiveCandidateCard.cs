/*
 * Shows one passive of one weapon: its icon, owned or locked look, name, description, price button
 * and equip marker. Refresh reads everything from game data and caches the passive data plus the
 * isTooExpensive and isMaxLevel flags that DecisionUpgrade relies on. A card must therefore be
 * refreshed before an upgrade, and again after it to show the new level. The select and deselect
 * methods only play animations; DecisionEquip and DecisionUpgrade change weapon and currency data.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	public class UCWeaponPassiveCandidateCard : XBehaviour
	{
		public const string WeaponPassiveIconFrameTextureNameFormat = "core_icon_frame_{0}";

		public const string WeaponPassiveIconTextureNameFormat = "icon_{0}_{1}";

		public const string SelectedBackgroundTextureNameFormat = "core_info_select_{0}";

		public const string OutlineTextureNameFormat = "core_info_outline_{0}";

		public WeaponNames WeaponName;

		public WeaponPassiveNames WeaponPassiveName;

		public CanvasGroup CardCanvasGroup;

		public Animator UIAnimator;

		public Animator UIIconAnimator;

		public UIPriceButton PriceButton;

		public Image SelectedBackgroundImage;

		public Image BackgroundImage;

		public Image[] OutlineImages;

		public Image IconFrameImage;

		public Image IconImage;

		public Image GrayIconImage;

		public Image SelectedImage;

		public Image LockImage;

		public Transform EquipGroup;

		public UCWeaponText NameText;

		public UCWeaponText DescText;

		protected WeaponPassiveData m_passiveData;

		protected bool m_isSelected;

		protected bool isLocked;

		protected bool isTooExpensive;

		protected bool isMaxLevel;

		/// <summary>
		/// RefreshLock runs before the name and description refreshes because it first sets
		/// IsCurrent and IsLocked on both texts. The level starts at 1 and is read from weapon data
		/// when that data exists. The equip marker shows only on the card whose passive is the
		/// current one.
		/// </summary>
		public void Refresh(WeaponNames weapon, WeaponPassiveNames weaponPassive)
		{
			WeaponName = weapon;
			WeaponPassiveName = weaponPassive;
			m_passiveData = JsonDataManager.FindWeaponPassiveDataClone(weaponPassive);
			int num = 1;
			if (GameApp.data != null)
			{
				num = GameApp.data.weapon.GetWeaponPassiveLevel(BitConvert.Enum32ToInt(weaponPassive));
			}
			RefreshIcon(weaponPassive);
			RefreshLock(weapon, weaponPassive);
			RefreshPassiveName(weaponPassive, num);
			RefreshPassiveDesc(weaponPassive, num);
			RefreshPassivePrice(num);
			EquipGroup.gameObject.SetActive(GameApp.data.weapon.CurrentWeaponPassiveName == weaponPassive);
		}

		private void RefreshIcon(WeaponPassiveNames weaponPassive)
		{
			Sprite sprite = ResourceManager.LoadSprite(string.Format("weapon_passive_icon_{0}", weaponPassive.ToString().ToLower()));
			if (sprite != null)
			{
				if (IconImage != null)
				{
					IconImage.sprite = sprite;
				}
				if (GrayIconImage != null)
				{
					GrayIconImage.sprite = sprite;
				}
			}
		}

		private void RefreshLock(WeaponNames weapon, WeaponPassiveNames weaponPassive)
		{
			isLocked = true;
			if (GameApp.data != null && GameApp.data.weapon.ContainsWeaponPassive(weapon, weaponPassive))
			{
				isLocked = false;
			}
			if (GrayIconImage != null)
			{
				GrayIconImage.gameObject.SetActive(isLocked);
			}
			if (LockImage != null)
			{
				LockImage.gameObject.SetActive(isLocked);
			}
			bool isCurrent = false;
			if (GameApp.data != null)
			{
				isCurrent = (GameApp.data.weapon.CurrentWeaponPassiveName == weaponPassive);
			}
			if (NameText != null)
			{
				NameText.IsCurrent = isCurrent;
				NameText.IsLocked = isLocked;
				NameText.SetWeapon(weapon);
			}
			if (DescText != null)
			{
				DescText.IsCurrent = isCurrent;
				DescText.IsLocked = isLocked;
				DescText.SetWeapon(weapon);
			}
		}

		/// <summary>
		/// At level 0, NameText's IsSelected keeps its previous value. Otherwise it follows the
		/// price button's selection.
		/// </summary>
		private void RefreshPassiveName(WeaponPassiveNames weaponPassive, int passiveLevel)
		{
			if (passiveLevel == 0)
			{
				NameText.SetWeaponPassive(weaponPassive);
			}
			else if (PriceButton.IsSelected)
			{
				NameText.IsSelected = true;
				NameText.SetWeaponPassive(weaponPassive);
			}
			else
			{
				NameText.IsSelected = false;
				NameText.SetWeaponPassive(weaponPassive);
			}
		}

		/// <summary>
		/// At or above MaxLevel the description is never selected, as with MaxLevel 3 and level 3.
		/// Below it, the description is selected only when the price button is selected and the
		/// level is 1 or more.
		/// </summary>
		private void RefreshPassiveDesc(WeaponPassiveNames weaponPassive, int passiveLevel)
		{
			if (m_passiveData.MaxLevel <= passiveLevel)
			{
				DescText.IsSelected = false;
				DescText.SetWeaponPassive(weaponPassive);
			}
			else if (PriceButton.IsSelected && passiveLevel > 0)
			{
				DescText.IsSelected = true;
				DescText.SetWeaponPassive(weaponPassive);
			}
			else
			{
				DescText.IsSelected = false;
				DescText.SetWeaponPassive(weaponPassive);
			}
		}

		/// <summary>
		/// With no passive data, both flags keep their old values. The max-level check reads the
		/// level through the weapon-and-passive overload.
		/// </summary>
		private void RefreshPassivePrice(int passiveLevel)
		{
			if (m_passiveData == null)
			{
				return;
			}
			isTooExpensive = !GameApp.data.currency.TryUse(m_passiveData.CurrencyName, m_passiveData.Price);
			isMaxLevel = (GameApp.data.weapon.GetWeaponPassiveLevel(WeaponName, WeaponPassiveName) >= m_passiveData.MaxLevel);
			if (PriceButton != null)
			{
				PriceButton.SetParameter(isTooExpensive, isMaxLevel);
				PriceButton.SetPrice(m_passiveData.CurrencyName, m_passiveData.Price);
			}
		}

		/// <summary>
		/// Select fires only on a change from unselected, while DeselectPassive fires Deselect on
		/// every call.
		/// </summary>
		public void SelectPassive()
		{
			if (!m_isSelected && UIAnimator != null)
			{
				UIAnimator.UpdateAnimatorTriggerIfExists("Select");
			}
			m_isSelected = true;
		}

		public void DeselectPassive()
		{
			if (UIAnimator != null)
			{
				UIAnimator.UpdateAnimatorTriggerIfExists("Deselect");
			}
			m_isSelected = false;
		}

		public void SelectButton()
		{
			if (PriceButton != null)
			{
				PriceButton.AnimationSelect();
			}
		}

		public void DeselectButton()
		{
			if (PriceButton != null)
			{
				PriceButton.AnimationDeselect();
			}
		}

		/// <summary>
		/// The press animation plays even when the upgrade is refused, and the refusal flags come
		/// from the last Refresh. After spending, an owned passive gains a level and an unowned one
		/// is added.
		/// </summary>
		public bool DecisionUpgrade()
		{
			if (m_passiveData == null)
			{
				return false;
			}
			PriceButton.AnimationPress();
			if (isTooExpensive || isMaxLevel)
			{
				return false;
			}
			GameApp.data.currency.Use(m_passiveData.CurrencyName, m_passiveData.Price);
			if (GameApp.data.weapon.ContainsWeaponPassive(WeaponName, WeaponPassiveName))
			{
				GameApp.data.weapon.LevelUpWeaponPassive(WeaponName, WeaponPassiveName);
			}
			else
			{
				GameApp.data.weapon.AddWeaponPassive(WeaponName, WeaponPassiveName);
			}
			return true;
		}

		/// <summary>
		/// Only an owned passive can become the weapon's passive; otherwise Failed plays and weapon
		/// data is unchanged.
		/// </summary>
		public bool DecisionEquip()
		{
			if (GameApp.data.weapon.ContainsWeaponPassive(WeaponName, WeaponPassiveName))
			{
				GameApp.data.weapon.SetWeaponPassive(WeaponName, WeaponPassiveName);
				if (UIIconAnimator != null)
				{
					UIIconAnimator.UpdateAnimatorTriggerIfExists("Select");
				}
				if (UIAnimator != null)
				{
					UIAnimator.UpdateAnimatorTriggerIfExists("Decision");
				}
				return true;
			}
			if (UIAnimator != null)
			{
				UIAnimator.UpdateAnimatorTriggerIfExists("Failed");
			}
			return false;
		}

		/// <summary>
		/// Plays the icon's Deselect trigger and returns false without changing any data.
		/// </summary>
		public bool DecisionUnequip()
		{
			if (UIIconAnimator != null)
			{
				UIIconAnimator.UpdateAnimatorTriggerIfExists("Deselect");
			}
			return false;
		}
	}
}
