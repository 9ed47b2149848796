/*
 * A dialog that lowers the stage risk level in exchange for gems. Left and right input picks how
 * many levels to drop, and OnMove turns the selected index into reductionOfNumber. That number
 * sets the preview icon, the price and the arrows. Decide spends the gems, lowers the level and
 * then recomputes the allowed range, because the maximum reduction depends on the new current
 * level. Setup takes an anchor transform for the floating notice, a base price and a discount.
 */
using UnityEngine;
using DG.Tweening;

namespace ObmeRix.UI
{
	public class DialogRiskLevel : XDialog
	{
		public override DialogNames DialogName => DialogNames.RiskLevel;

		public UIFollowObject FollowObject;
		public RiskLevelIcon CurrentRiskIcon;
		public RiskLevelIcon ReducedRiskIcon;
		public UCBaseImage LeftArrow;
		public UCBaseImage RightArrow;

		private int m_price;
		private Transform m_floatyPoint;
		private int m_discountPrice;

		/// <summary>
		/// Number of levels to remove; it always equals the selected index plus one, clamped to the
		/// current min/max range.
		/// </summary>
		private int reductionOfNumber = 1;
		private int minRiskLevel;
		private int maxRiskLevel;

		public UCBaseText LevelText;
		public UCCurrency MyCurrency;
		public UCCurrency PriceCurrency;

		/// <summary>
		/// Input is polled only until the base class marks the dialog as decided.
		/// </summary>
		protected void LateUpdate()
		{
			if (!m_isDecided)
			{
				UpdateInput();
			}
		}

		public override void Setup(object[] param)
		{
			// Parameters are read by position: [0] floaty anchor, [1] base price, [2] discount. A
			// shorter or null array leaves the remaining fields at their previous values.
			if (param != null)
			{
				if (param.Length != 0)
				{
					m_floatyPoint = (Transform)param[0];
				}
				if (param.Length > 1)
				{
					m_price = (int)param[1];
				}
				if (param.Length > 2)
				{
					m_discountPrice = (int)param[2];
				}
			}

			if (MyCurrency != null)
			{
				MyCurrency.RefreshText();
			}

			// The range must be set before OnMove, since OnMove clamps against minRiskLevel and
			// maxRiskLevel.
			SetRiskLevelRange();
			OnMove();
		}

		public override void SetFollowing(Transform target)
		{
			if (FollowObject != null)
			{
				FollowObject.Setup(target);
			}
		}

		protected override void MoveLeft()
		{
			int index = Mathf.Max(0, m_selectedIndex - 1);
			if (m_selectedIndex != index)
			{
				m_selectedIndex = index;
				m_isMove = true;

				OnMoveLeft();
			}
		}

		protected override void MoveRight()
		{
			// MaxIndex comes from SetRiskLevelRange, so the rightmost index means reducing down to
			// risk level 1.
			int index = Mathf.Min(MaxIndex, m_selectedIndex + 1);
			if (m_selectedIndex != index)
			{
				m_selectedIndex = index;
				m_isMove = true;

				OnMoveRight();
			}
		}

		protected override void OnMove()
		{
			base.OnMove();

			// Example: at risk level 5 the max is 4; selected index 2 gives a reduction of 3, so
			// the preview icon shows 2.
			reductionOfNumber = Mathf.Clamp(1 + m_selectedIndex, minRiskLevel, maxRiskLevel);

			RefreshReductionLevel();
			RefreshRiskIcon();
			StartReducedRiskIconEffect();
			RefreshCurrency();
			RefreshArrow();
		}

		private void OnMoveLeft()
		{
			LeftArrow.PunchScale2Rewind();
		}

		private void OnMoveRight()
		{
			RightArrow.PunchScale2Rewind();
		}

		/// <summary>
		/// Both checks run before anything is spent, so a failure leaves gems and risk level
		/// untouched.
		/// </summary>
		protected override void Decide()
		{
			int price = GetPrice();
			if (!TryUseCurrency(price))
			{
				return;
			}
			if (!TryRiskLevelDown())
			{
				return;
			}

			UseCurrency(price);
			RiskLevelDown();

			SpawnFloatyText();

			// After lowering, the range shrinks. For example, going from 5 to 3 drops the max to
			// 2, and an earlier reduction of 2 stays at 2.
			SetRiskLevelRange();
			RefreshRiskIcon();
			StartCurrentRiskIconEffect();
			StartReducedRiskIconEffect();
			RefreshReductionLevel();
			RefreshCurrency();
			RefreshArrow();

			// Once level 1 is reached, nothing more can be reduced, so the dialog closes after one
			// second.
			if (GameApp.data.stage.RiskLevel == 1)
			{
				Close(delayTime: 1.0f);
			}
		}

		private void SetRiskLevelRange()
		{
			minRiskLevel = 1;
			// Max reduction leaves at least level 1. Risk level 1 or lower still gives a max of 1,
			// and MaxIndex becomes 0.
			maxRiskLevel = Mathf.Max(GameApp.data.stage.RiskLevel - 1, 1);
			MaxIndex = maxRiskLevel - 1;

			if (reductionOfNumber > maxRiskLevel)
			{
				reductionOfNumber = maxRiskLevel;
			}
			else if (reductionOfNumber < minRiskLevel)
			{
				reductionOfNumber = minRiskLevel;
			}
		}

		private void RefreshRiskIcon()
		{
			if (CurrentRiskIcon != null)
			{
				CurrentRiskIcon.Activate();
				CurrentRiskIcon.SetNumber(GameApp.data.stage.RiskLevel);
				CurrentRiskIcon.SetRedNumber();
			}

			if (ReducedRiskIcon != null)
			{
				ReducedRiskIcon.Activate();
				ReducedRiskIcon.SetNumber(GameApp.data.stage.RiskLevel - reductionOfNumber);
				ReducedRiskIcon.SetRedNumber();
				ReducedRiskIcon.StartIconEffect();
			}
		}

		private void StartCurrentRiskIconEffect()
		{
			if (CurrentRiskIcon != null)
			{
				CurrentRiskIcon.StartIconEffect();
			}
		}

		private void StartReducedRiskIconEffect()
		{
			if (ReducedRiskIcon != null)
			{
				ReducedRiskIcon.StartIconEffect();
			}
		}

		private void RefreshReductionLevel()
		{
			// The shown level count uses the error-string style for its number.
			LevelText.SetText(string.Format("{0} Level", StringGetter.ToErrorString(reductionOfNumber)));
		}

		private void RefreshCurrency()
		{
			if (PriceCurrency != null)
			{
				int price = GetPrice();
				// When the gem check fails, the price is shown in the error-string style instead
				// of plain text.
				if (GameApp.data.currency.TryUse(CurrencyNames.Gem, price))
				{
					PriceCurrency.SetText(price.ToString());
				}
				else
				{
					PriceCurrency.SetText(StringGetter.ToErrorString(price));
				}
			}
		}

		private void RefreshArrow()
		{
			LeftArrow.SetActive(reductionOfNumber > minRiskLevel);
			RightArrow.SetActive(reductionOfNumber < maxRiskLevel);
		}

		private bool TryUseCurrency(int price)
		{
			return GameApp.data.currency.TryUse(CurrencyNames.Gem, price);
		}

		private void UseCurrency(int price)
		{
			GameApp.data.currency.Use(CurrencyNames.Gem, price);
		}

		private bool TryRiskLevelDown()
		{
			return GameApp.data.stage.RiskLevel > 1;
		}

		private void RiskLevelDown()
		{
			GameApp.data.stage.RiskLevelDown(reductionOfNumber);
		}

		private void SpawnFloatyText()
		{
			// The localized notice string is formatted with the number of levels removed.
			string content = string.Format(Data.JsonDataManager.FindStringClone("Notice_Hacking"), reductionOfNumber);
			XFloatyTextManager.Instance.SpawnContent(m_floatyPoint, content);
		}

		private int GetPrice()
		{
			// Example: base 100, discount 20, reduction 3 gives (100-20)*3 = 240 gems.
			return (m_price - m_discountPrice) * reductionOfNumber;
		}
	}
}
