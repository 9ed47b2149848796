/*
 * One cell of the trait grid: SetUp loads a cloned trait definition, then Refresh reads the
 * player's trait entry and derives lock overlays, icon, preset coloring and level text from the
 * two. Select and Unselect toggle focus, while Success and Failure play short feedback that
 * returns the card to its normal look.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix.UI
{
	public class UCCharacterTraitCard : XBehaviour
	{
		public int Column;

		public RectTransform Rect;

		public TraitNames TraitName;

		public UCFocusImage Focus;

		public UCBaseImage Decided;

		public UCBaseImage Icon;

		public UCBaseImage BlockMask;

		public UCBaseImage Block;

		public UCBaseImage Lock;

		public UCBaseImage UpMark;

		public UCBaseImage Effect;

		public UCBaseText Level;

		private CharacterTraitData dataTrait;

		private ObmeRix.Data.Game.XCharacterTrait infoTrait;

		private int CurrentCharacterTID => GameApp.data.character.CurrentCharacterTID;

		private const string PASSIVE_ICON_FORMAT = "characterpassive_{0}";

		/// <summary>
		/// A zero trait name marks an empty slot that the dialog's movement skips.
		/// </summary>
		public bool IsVaild()
		{
			return this.TraitName != 0;
		}

		public void SetUp()
		{
			this.dataTrait = ObmeRix.Data.JsonDataManager.FindCharacterTraitDataClone(this.TraitName);
			this.Refresh();
		}

		public void Refresh()
		{
			// infoTrait is fetched first because RefreshLevel reads it; it is null when no entry
			// exists for this trait.
			this.infoTrait = GameApp.data.trait.Find(this.TraitName);
			RefreshLock();
			RefreshIconSprite();
			RefreshIconColor();
			RefreshLevel();
		}

		private void RefreshLock()
		{
			if (this.dataTrait == null)
			{
				return;
			}
			// Three states: blocked shows the block and grey mask without the lock; owned clears
			// all three; otherwise the lock shows, with the grey mask too while the character
			// level is below the unlock level.
			if (dataTrait.IsBlock)
			{
				ActivateBlock();
				ActivateGreyLock();
				DeactivateLock();
			}
			else if (GameApp.data.trait.ContainsKey(TraitName))
			{
				DeactivateBlock();
				DeactivateGreyLock();
				DeactivateLock();
			}
			else
			{
				DeactivateBlock();
				if (GameApp.data.character.Level < dataTrait.UnlockCharacterLevel)
				{
					ActivateGreyLock();
					ActivateLock();
				}
				else
				{
					ActivateLock();
					DeactivateGreyLock();
				}
			}
		}

		private void RefreshLevel()
		{
			if (dataTrait != null)
			{
				if (dataTrait.IsBlock)
				{
					DeactivateUpMark();
					DeactivateLevel();
					return;
				}
				// An unowned trait shows the up mark only when it needs no unlock level, and its
				// hidden level text is still set to 0/max.
				if (infoTrait == null)
				{
					if (dataTrait.UnlockCharacterLevel != 0)
					{
						DeactivateUpMark();
					}
					else
					{
						ActivateUpMark();
					}

					DeactivateLevel();
					SetLevel(0, dataTrait.MaxLevel);
				}
				else
				{
					// Owned traits keep the up mark until their level reaches the definition's
					// maximum.
					if (infoTrait.Level < dataTrait.MaxLevel)
					{
						ActivateUpMark();
					}
					else
					{
						DeactivateUpMark();
					}

					ActivateLevel();
					SetLevel(infoTrait.Level, dataTrait.MaxLevel);
				}
			}
		}

		private void RefreshIconSprite()
		{
			Sprite traitSprite = SpriteEx.GetTraitSprite(TraitName);
			if (Icon != null)
			{
				if (traitSprite != null)
				{
					Icon.SetActive(true);
					Icon.SetSprite(traitSprite);
				}
				else
				{
					Icon.SetActive(false);
				}
			}
		}

		public void RefreshIconColor()
		{
			var traitNumber = BitConvert.Enum32ToInt(this.TraitName);
			// Traits in the preset are white with the decided mark; all others are grey.
			if (GameApp.data.trait.ContainsTraitInPreset(traitNumber))
			{
				this.SetIconColor(Color.white);
				this.Decided.SetActive(true);
			}
			else
			{
				this.SetIconColor(Color.gray);
				this.Decided.SetActive(false);
			}
		}

		public void Select()
		{
			if (Focus != null)
			{
				Focus.Focus();
			}
		}

		public void Unselect()
		{
			if (Focus != null)
			{
				Focus.UnFocus();
			}
		}

		public void Success()
		{
			if (Effect != null)
			{
				Effect.SetAlpha(1f);
				// The effect flashes fully visible for 0.1 seconds.
				CoroutineNextTimer(0.1f, delegate
				{
					Effect.SetAlpha(0f);
				});
			}

			if (Rect != null)
			{
				// The scale is captured before the punch and restored in its callback, so the card
				// ends at its prior size.
				Vector3 rectLocalScale = Rect.localScale;
				TweenEx.PunchScale(Rect, 0.1f, 0.3f, 3, delegate
				{
					Rect.localScale = rectLocalScale;
				});
			}
		}

		public void Failure()
		{
			SetIconColor(Color.red);
			SetLockColor(Color.red);
			if (Rect != null)
			{
				// When the shake's callback runs, RefreshIconColor puts back the preset color
				// rather than a fixed one, and lock and block return to white.
				TweenEx.PunchPosition1Rewind(Rect, this.Rect.transform.localPosition, delegate
				{
					RefreshIconColor();
					SetLockColor(Color.white);
				});
			}
		}

		private void ActivateBlock()
		{
			if (Block != null)
			{
				Block.SetActive(true);
			}
		}

		private void DeactivateBlock()
		{
			if (Block != null)
			{
				Block.SetActive(false);
			}
		}

		/// <summary>
		/// The grey mask toggles the image's enabled state instead of its active state.
		/// </summary>
		private void ActivateGreyLock()
		{
			if (BlockMask != null)
			{
				BlockMask.SetEnabled(true);
			}
		}

		private void DeactivateGreyLock()
		{
			if (BlockMask != null)
			{
				BlockMask.SetEnabled(false);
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

		private void SetLockColor(Color color)
		{
			if (Lock != null)
			{
				Lock.SetColor(color);
			}

			if (Block != null)
			{
				Block.SetColor(color);
			}
		}

		private void ActivateUpMark()
		{
			if (UpMark != null)
			{
				UpMark.SetActive(true);
			}
		}

		private void DeactivateUpMark()
		{
			if (UpMark != null)
			{
				UpMark.SetActive(false);
			}
		}

		private void SetIconColor(Color color)
		{
			if (Icon != null)
			{
				Icon.SetColor(color);
			}
		}

		private void SetLevel(int current, int max)
		{
			if (Level != null)
			{
				string value;
				// Level 0 reads grey 0/max, at or above max yellow "Max", otherwise the current
				// level is yellow-tagged, e.g. 2/5 with 2 colored.
				if (current == 0)
				{
					value = string.Format("0/{0}", max);
					Level.SetColor(Color.gray);
					Level.SetText(value);
				}
				else if (current >= max)
				{
					Level.SetColor(Color.yellow);
					Level.SetText("Max");
				}
				else
				{
					value = string.Format("{0}/{1}", StringGetter.ToColorString(current, Color.yellow), max);
					Level.SetColor(Color.white);
					Level.SetText(value);
				}
			}
		}

		private void ActivateLevel()
		{
			if (Level != null)
			{
				Level.SetActive(true);
			}
		}

		private void DeactivateLevel()
		{
			if (Level != null)
			{
				Level.SetActive(false);
			}
		}
	}
}
