/*
 * One affinity card for an NPC: it reads the NPC's affinity level from game data and fills heart
 * icons, portrait and texts. While below the cap it shows the next upgrade price, white or red by
 * affordability. TryUpgrade checks the cap and funds; Upgrade spends, raises the level, may add a
 * playable character, then redraws through Refresh. Player cards cap at 1, others at 3.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data.Game;
using ObmeRix.Data;

namespace ObmeRix.UI
{
	public class UCAffinityCard : XBehaviour
	{
		/// <summary>
		/// The NPC enum converted to an int is the key into the affinity data.
		/// </summary>
		private int TID => BitConvert.Enum32ToInt(this.NPCName);

		private const string ICON_AFFINITY_TEXTURE_NAME = "ui_affinity_heart";
		private const string ICON_AFFINITY_PLAYER_TEXTURE_NAME = "ui_affinity_heart_pink";
		private const int AFFINITY_MAX_LEVEL = 3;
		private const int AFFINITY_PLAYER_MAX_LEVEL = 1;

		/// <summary>
		/// Switches the heart texture, the level cap (1 instead of 3) and whether an upgrade adds a
		/// character.
		/// </summary>
		public bool IsPlayer;

		public NpcNames NPCName;

		public CurrencyNames UpgradeCurrency;

		public int UpgradePrice;

		public int UpgradeAdditionalPrice;

		public UCBaseImage[] AffinityIcons;

		public UCBaseText DescText;

		public UCBaseText ValueText;

		public UCPortrait Portrait;

		public UCCurrency CardCurrency;

		public UIProgressBar UpgradeProgressBar;

		public GameObject Selected;

		public GameObject InputGroup;

		public void Refresh()
		{
			SetAffinity();
			SetPortrait();
			SetDescText();
			SetValueText();

			// At or above the cap the price and input controls are hidden; otherwise they are
			// shown and priced for the current level.
			int affinity = GameApp.data.affinity.FindAffinity(this.TID);
			int maxAffinity = (IsPlayer) ? AFFINITY_PLAYER_MAX_LEVEL : AFFINITY_MAX_LEVEL;
			if (affinity >= maxAffinity)
			{
				DeactivateCurrency();
				DeactivateInputGroup();
			}
			else
			{
				ActivateCurrency();
				ActivateInputGroup();
				RefreshCurrency(affinity);
			}
		}

		private void SetAffinity()
		{
			if (AffinityIcons != null)
			{
				int affinity = GameApp.data.affinity.FindAffinity(this.TID);
				for (int i = 0; i < this.AffinityIcons.Length; i++)
				{
					// Icon i is full when the level exceeds i: at level 2 with three icons, icons
					// 0 and 1 are full and icon 2 is empty.
					var affinitySprite = LoadAffinitySprite((affinity > i));
					if (affinitySprite != null)
					{
						this.AffinityIcons[i].SetSprite(affinitySprite);
					}
				}
			}
		}

		private Sprite LoadAffinitySprite(bool isFull)
		{
			string spriteName = null;
			string texturePath = null;
			if (IsPlayer)
			{
				texturePath = PathManager.FindImagePath(ICON_AFFINITY_PLAYER_TEXTURE_NAME);
				if (isFull)
				{
					// The suffix comes from AFFINITY_MAX_LEVEL even on player cards: full hearts
					// use _2 and empty hearts _1 in either texture.
					spriteName = string.Format("{0}_{1}", ICON_AFFINITY_PLAYER_TEXTURE_NAME, AFFINITY_MAX_LEVEL - 1);
				}
				else
				{
					spriteName = string.Format("{0}_{1}", ICON_AFFINITY_PLAYER_TEXTURE_NAME, AFFINITY_MAX_LEVEL - 2);
				}
			}
			else
			{
				texturePath = PathManager.FindImagePath(ICON_AFFINITY_TEXTURE_NAME);
				if (isFull)
				{
					spriteName = string.Format("{0}_{1}", ICON_AFFINITY_TEXTURE_NAME, AFFINITY_MAX_LEVEL - 1);
				}
				else
				{
					spriteName = string.Format("{0}_{1}", ICON_AFFINITY_TEXTURE_NAME, AFFINITY_MAX_LEVEL - 2);
				}
			}
			return ResourceManager.LoadSpriteInTexture(texturePath, spriteName);
		}

		private void SetDescText()
		{
			if (this.DescText != null)
			{
				string affinityDesc = StringGetter.GetAffinityDesc(this.NPCName);
				this.DescText.SetText(affinityDesc);
			}
		}

		private void SetValueText()
		{
			if (this.ValueText != null)
			{
				string affinityValue = StringGetter.GetAffinityValue(this.NPCName, new float[] { 80.0f, 120.0f, 150.0f });
				this.ValueText.SetText(affinityValue);
			}
		}

		private void SetPortrait()
		{
			if (this.Portrait != null)
			{
				this.Portrait.Setup(this.NPCName.ToString());
			}
		}

		/// <summary>
		/// Only stores the pricing and sets the currency icon name; the shown price changes on the
		/// next Refresh.
		/// </summary>
		public void SetCurrencyValue(CurrencyNames currencyName, int price, int additionalPrice)
		{
			this.UpgradeCurrency = currencyName;
			this.UpgradePrice = price;
			this.UpgradeAdditionalPrice = additionalPrice;
			if (this.CardCurrency != null)
			{
				this.CardCurrency.Name = currencyName;
			}
		}

		/// <summary>
		/// Base price plus the extra per level already reached: price 100, extra 50, level 2 gives
		/// 200; level 0 gives 100.
		/// </summary>
		private int GetPrice(int affinity)
		{
			if (affinity == 0)
			{
				return this.UpgradePrice;
			}
			return this.UpgradePrice + (this.UpgradeAdditionalPrice * affinity);
		}

		private void RefreshCurrency(int affinity)
		{
			if (this.CardCurrency != null)
			{
				int price = GetPrice(affinity);
				this.CardCurrency.SetText(price.ToString());

				#region 구매 불가능하면 빨강색 표시
				// TryUse serves as the affordability test here, turning the price red when it
				// fails.
				if (GameApp.data.currency.TryUse(this.UpgradeCurrency, price))
				{
					this.CardCurrency.SetTextColor(Color.white);
				}
				else
				{
					this.CardCurrency.SetTextColor(Color.red);
				}
				#endregion
			}
		}

		private void ActivateCurrency()
		{
			if (this.CardCurrency != null)
			{
				this.CardCurrency.SetActive(true);
			}
		}

		private void DeactivateCurrency()
		{
			if (this.CardCurrency != null)
			{
				this.CardCurrency.SetActive(false);
			}
		}

		public void Select()
		{
			if (this.Selected != null)
			{
				this.Selected.SetActive(true);
			}
		}

		public void Deselect()
		{
			if (this.Selected != null)
			{
				this.Selected.SetActive(false);
			}
		}

		public bool TryUpgrade()
		{
			int affinity = GameApp.data.affinity.FindAffinity(this.TID);
			return CheckLevelUp(affinity);
		}

		public void Upgrade()
		{
			int affinity = GameApp.data.affinity.FindAffinity(this.TID);

			// The price is taken at the level before the upgrade, matching what RefreshCurrency
			// displayed.
			int price = GetPrice(affinity);
			GameApp.data.currency.Use(this.UpgradeCurrency, price);

			// A missing entry starts at level 1; an existing one is raised through Upgrade.
			if (GameApp.data.affinity.ContainsKey(this.TID) == false)
			{
				GameApp.data.affinity.Add(this.TID, 1);
			}
			else
			{
				GameApp.data.affinity.Upgrade(this.TID);
			}

			AddCharacter();
			this.Refresh();
		}

		private bool CheckLevelUp(int affinity)
		{
			// Refuses first at the cap, then when the currency check fails for the current price.
			int maxAffinity = (IsPlayer) ? AFFINITY_PLAYER_MAX_LEVEL : AFFINITY_MAX_LEVEL;
			if (affinity >= maxAffinity)
				return false;

			int price = GetPrice(affinity);
			if (GameApp.data.currency.TryUse(this.UpgradeCurrency, price) == false)
				return false;

			return true;
		}

		public void SetUpgradeProgressBarFillAmount(float upgradeRate)
		{
			if (this.UpgradeProgressBar != null)
			{
				this.UpgradeProgressBar.SetFillAmount(upgradeRate);
			}
		}

		private void ActivateInputGroup()
		{
			if (this.InputGroup != null)
			{
				this.InputGroup.SetActive(true);
			}
		}

		private void DeactivateInputGroup()
		{
			if (this.InputGroup != null)
			{
				this.InputGroup.SetActive(false);
			}
		}

		/// <summary>
		/// Only player cards for Jett, Jenny and Darcy add a character; any other name adds
		/// nothing.
		/// </summary>
		private void AddCharacter()
		{
			if (IsPlayer)
			{
				switch (NPCName)
				{
					case NpcNames.Jett:
						GameApp.data.character.AddCharacter(CharacterNames.Jett);
						break;
					case NpcNames.Jenny:
						GameApp.data.character.AddCharacter(CharacterNames.Jenny);
						break;
					case NpcNames.Darcy:
						GameApp.data.character.AddCharacter(CharacterNames.Darcy);
						break;
				}
			}
		}
	}
}
