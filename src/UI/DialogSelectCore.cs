/*
 * A dialog for choosing one core from a set of candidates of a given core type. Setup takes the
 * core type and the picked core IDs, fills the type icon and texts, binds each candidate card to a
 * picked ID and selects the first card. Left and right input moves the selection only across the
 * picked IDs, and OnMove updates each card's selected look. Decide marks the choice and closes the
 * dialog after a short real-time delay.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	public class DialogSelectCore : XDialog
	{
		public override DialogNames DialogName => DialogNames.SelectCore;

		public CoreTypes CoreType;
		public List<UCCoreCandidateCard> CoreCandidates = new List<UCCoreCandidateCard>();
		public Image CoreTypeIconImage;
		public UCCoreText CoreTypeText;
		public UCCoreText CoreTypeDescText;
		public const string kCoreTypeIconTextureNameFormat = "buff_lsymbol_{0}";

		/// <summary>
		/// Core IDs shown on the cards, in card order; their length bounds the selectable indices.
		/// </summary>
		protected int[] m_pickedCores;
		public Deck<int> DeckCandidates = new Deck<int>();

		protected void LateUpdate()
		{
			if (!m_isDecided)
			{
				UpdateInput();
			}
		}

		public override void Setup(object[] param)
		{
			// param[0] must be a CoreTypes value and param[1] an int array; both are cast without
			// checks.
			CoreType = (CoreTypes)param.GetValue(0);
			m_pickedCores = (int[])param.GetValue(1);
			m_selectedIndex = 0;
			m_isDecided = false;

			RefreshCoreTypeUI();
			RefreshCandidates();

			CoreCandidates[m_selectedIndex].Select();
		}

		#region Internal
		private void PickCandidates()
		{
			m_pickedCores = CoreEx.PickCoreCandidates(CoreType, 3);
		}

		private void RefreshCandidates()
		{
			if (CoreCandidates == null || CoreCandidates.Count == 0)
			{
				return;
			}
			for (int i = 0; i < CoreCandidates.Count; i++)
			{
				if (CoreCandidates[i] == null)
				{
					continue;
				}
				// Cards beyond the number of picked cores get ID 0 and are hidden, so three picked
				// IDs on five cards leaves the last two off.
				if (m_pickedCores.Length > i)
				{
					CoreCandidates[i].SetActive(true);
					CoreCandidates[i].Setup(m_pickedCores[i]);
				}
				else
				{
					CoreCandidates[i].Setup(0);
					CoreCandidates[i].SetActive(false);
				}
			}
		}

		private void RefreshCoreTypeUI()
		{
			// The lowercased enum name fills the {0} in the texture name. If the path or sprite
			// can't be found, the image keeps its current sprite.
			string path = Data.PathManager.FindImagePath(string.Format(kCoreTypeIconTextureNameFormat, CoreType.ToString().ToLower()));
			if (!string.IsNullOrEmpty(path))
			{
				Sprite sprite = ResourceManager.LoadResources<Sprite>(path);
				if (sprite != null)
				{
					CoreTypeIconImage.sprite = sprite;
				}
			}
			if (CoreTypeText != null)
			{
				CoreTypeText.CoreType = CoreType;
				CoreTypeText.Refresh();
			}
			if (CoreTypeDescText != null)
			{
				CoreTypeDescText.CoreType = CoreType;
				CoreTypeDescText.Refresh();
			}
		}
		#endregion Internal

		#region Action
		protected override void MoveLeft()
		{
			int index = Mathf.Max(0, m_selectedIndex - 1);
			if (m_selectedIndex != index)
			{
				m_selectedIndex = index;
				m_isMove = true;
			}
		}

		protected override void MoveRight()
		{
			// The upper bound uses the picked-core count rather than the card count, so hidden
			// cards can never be selected.
			int index = Mathf.Min(m_pickedCores.Length - 1, m_selectedIndex + 1);
			if (m_selectedIndex != index)
			{
				m_selectedIndex = index;
				m_isMove = true;
			}
		}

		protected override void OnMove()
		{
			for (int i = 0; i < CoreCandidates.Count; i++)
			{
				if (i == m_selectedIndex)
				{
					CoreCandidates[i].Select();
				}
				else
				{
					CoreCandidates[i].Deselect();
				}
			}

			base.OnMove();
		}

		protected override void Decide()
		{
			// The loop acts only when the selected index lies within the card list; otherwise
			// Decide does nothing.
			for (int i = 0; i < CoreCandidates.Count; i++)
			{
				if (i == m_selectedIndex)
				{
					OnSucessed();
					CoreCandidates[m_selectedIndex].Decision();
					// Setting m_isDecided stops LateUpdate from polling input during the 0.5 s
					// before Close.
					m_isDecided = true;
					CoroutineNextRealTimer(0.5f, Close);
					return;
				}
			}
		}
		#endregion Action
	}
}
