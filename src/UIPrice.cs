/*
 * Displays a price with its currency icon and drives an Animator that reflects expensive and
 * max-level states. OnInit fills any unassigned references from this object and its children.
 * SetParameter stores the flags that SetPrice reads later, so the "Max" text and the hidden icon
 * appear only when SetParameter runs before SetPrice.
 */
using ObmeRix.Data;
using UnityEngine;
using UI = ObmeRix.UI;

namespace ObmeRix
{
	/// <summary>
	/// Prefab: UIPrice.prefab
	/// Currency Price and CurrencyIcon Manager
	/// </summary>
	public class UIPrice : XBehaviour
	{
		/// <summary>
		/// These values reach the Animator as the float "Parameter", so None, Expensive and
		/// MaxLevel arrive as 0, 1 and 2.
		/// </summary>
		public enum Parameters
		{
			None = 0,
			Expensive,
			MaxLevel,
		}

		public UI.UCBaseText PriceText;
		public UnityEngine.UI.Image CurrencyIconImage;
		public Animator Animator;
		public bool IsPixelCurrencyIcon = false;

		protected CurrencyNames m_currency;
		protected int m_price;
		protected int m_animatorParameter = (int)Parameters.None;

		protected bool m_isMaxLevel = false;
		protected bool m_isExpensive = false;


		protected override void OnInit()
		{
			base.OnInit();

			if (PriceText == null)
			{
				PriceText = GetComponentInChildren<UI.UCBaseText>();
			}

			if (CurrencyIconImage == null)
			{
				// GetComponentInChildren also checks this object itself, so an Image on the root
				// is picked before any Image on a child.
				CurrencyIconImage = GetComponentInChildren<UnityEngine.UI.Image>();
			}

			if (Animator == null)
			{
				Animator = GetComponent<Animator>();
			}
		}

		// 가격을 텍스트로 설정합니다.
		protected virtual void SetPriceText(int price)
		{
			if (PriceText != null)
			{
				if (m_isMaxLevel)
				{
					// In max-level mode the price is ignored: a format string from JsonDataManager
					// is filled with "Max", and the text is recentred on its anchor.
					string maxLevel = JsonDataManager.FindStringClone("LevelColorFormat");
					PriceText.SetText(string.Format(maxLevel, "Max"));

					PriceText.rectTransform.anchoredPosition = Vector3.zero;
				}
				else
				{
					PriceText.SetText(ValueTypeEx.ToPriceString(price));
				}
			}
		}

		protected virtual void SetTextColor(Color color)
		{
			if (PriceText != null)
			{
				PriceText.SetColor(color);
			}
		}

		protected void SetIcon(CurrencyNames currency)
		{
			if (CurrencyIconImage == null)
			{
				return;
			}

			// The icon is disabled in max-level mode; otherwise IsPixelCurrencyIcon chooses which
			// setter fills it.
			if (m_isMaxLevel)
			{
				CurrencyIconImage.enabled = false;
			}
			else
			{
				CurrencyIconImage.enabled = true;

				if (IsPixelCurrencyIcon)
				{
					CurrencyIconImage.SetPixelCurrencyIcon(currency);
				}
				else
				{
					CurrencyIconImage.SetCurrencyIcon(currency);
				}
			}
		}

		public virtual void SetPrice(CurrencyNames currency, int price)
		{
			m_currency = currency;
			m_price = price;

			// 구매 비용 텍스트 갱신
			SetPriceText(price);

			// 통화 아이콘 갱신
			SetIcon(currency);
		}

		public virtual void SetParameter(bool isExpensive, bool isMaxLevel)
		{
			m_isExpensive = isExpensive;
			m_isMaxLevel = isMaxLevel;

			// MaxLevel takes precedence over Expensive when both are true. Only the animator is
			// updated here, and the text and icon keep their current look until SetPrice runs
			// again.
			if (isMaxLevel)
			{
				Animator.UpdateAnimatorFloatIfExists("Parameter", (int)Parameters.MaxLevel);
			}
			else if (isExpensive)
			{
				Animator.UpdateAnimatorFloatIfExists("Parameter", (int)Parameters.Expensive);
			}
			else
			{
				Animator.UpdateAnimatorFloatIfExists("Parameter", (int)Parameters.None);
			}
		}

		public void AnimationPress()
		{
			Animator.UpdateAnimatorTriggerIfExists("Press");
		}

		public virtual void AnimationSelect()
		{
			Animator.UpdateAnimatorTriggerIfExists("Select");
		}

		public virtual void AnimationDeselect()
		{
			Animator.UpdateAnimatorTriggerIfExists("Deselect");
		}
	}
}
