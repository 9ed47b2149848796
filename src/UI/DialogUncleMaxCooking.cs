/*
 * Offers a cooking purchase across a row of tiered dishes, paid in Gem. The caller supplies the
 * affinity limit, the base and per-step price, the dish ids and the per-tier buff ids through the
 * setters. OnMove runs Refresh, which redraws the price, arrows, name, star tier, description,
 * story and grey icons and slides the icon row. Decide charges m_price plus m_additionalPrice for
 * each step of the selected index, grants that tier's buffs and a heal buff, and then closes.
 * m_selectedIndex indexes m_cookingTIDs, both icon arrays, m_positions and the buff map alike, so
 * each of these must cover every reachable index.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class DialogUncleMaxCooking : XDialog
    {
        /// <summary>
        /// Seconds the icon row takes to slide to a new selection in MoveLayout.
        /// </summary>
        private const float LAYOUT_MOVE_DURATION = 0.2f;

        public override DialogNames DialogName => DialogNames.UncleMaxCooking;
        public UIFollowObject FollowObject;

        public UCBaseImage LeftArrow;
        public UCBaseImage RightArrow;
        public UCBaseImage[] CookingIcons;
        public UCBaseImage[] CookingGreyIcons;
        public UCBaseText NameText;
        public UCBaseText TierText;
        public UCBaseText DescText;
        public UCBaseText StoryText;

        public GridLayoutGroup GridLayoutGroup;

        private Transform m_floatyPoint;
        /// <summary>
        /// Buff ids grouped under a tier key, filled by SetTierBuff. Every read uses
        /// m_selectedIndex as the key, so tier keys must match selection indices.
        /// </summary>
        private MultiMap<int, int> cookingTierBuff = new MultiMap<int, int>();
        private StringBuilder stringBuilder = new StringBuilder();

        /// <summary>
        /// Highest index that can be bought. Indices above it show greyed, with a red price.
        /// </summary>
        private int m_affinity;
        private int m_price;
        private int m_additionalPrice;
        private int[] m_cookingTIDs;
        private int minTier;
        private int maxTier;

        /// <summary>
        /// Local position of the icon row for each selection index. Each step right shifts the row
        /// 100 units left, so index 0 sits at x 100, index 1 at 0 and index 3 at -200.
        /// </summary>
        private Vector3[] m_positions = new Vector3[]
        {
            new Vector3 (100f, 0f),
            new Vector3 (0f, 0f),
            new Vector3 (-100f, 0f),
            new Vector3 (-200f, 0f),
            new Vector3 (-300f, 0f)
        };
        public UCCurrency MyCurrency;
        public UCCurrency PriceCurrency;

        /// <summary>
        /// 매프레임마다 입력 갱신
        /// </summary>
        protected void LateUpdate()
        {
            // After a purchase, input is ignored while the delayed close runs.
            if (m_isDecided)
            {
                return;
            }

            UpdateInput();
        }

        public override void Setup(object[] param)
        {
            if (param != null)
            {
                // When parameters are passed, the first must be a Transform, and it is kept in
                // m_floatyPoint.
                m_floatyPoint = (Transform)param[0];
            }

            if (MyCurrency != null)
            {
                MyCurrency.RefreshText();
            }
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
            int newIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;

                // The arrow animation plays only when the index actually changed, not when left is
                // pressed at index 0.
                OnMoveLeft();
            }
        }

        protected override void MoveRight()
        {
            // Bounded above by MaxIndex, which SetTierRange sets to 3 during Refresh.
            int newIndex = Mathf.Min(MaxIndex, m_selectedIndex + 1);
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;

                OnMoveRight();
            }
        }

        protected override void OnMove()
        {
            base.OnMove();

            // Refresh redraws everything for the new index before the selected icon plays its
            // punch animation.
            Refresh();
            PunchScale1RewindCookingIcon();
        }

        private void OnMoveLeft()
        {
            if (LeftArrow != null)
            {
                LeftArrow.PunchScale2Rewind();
            }
        }

        private void OnMoveRight()
        {
            if (RightArrow != null)
            {
                RightArrow.PunchScale2Rewind();
            }
        }

        protected override void Decide()
        {
            // Indices beyond the affinity are blocked: with affinity 1, choosing index 2 only
            // punches its grey icon and charges nothing.
            if (m_selectedIndex > m_affinity)
            {
                // 선택하였으나, 제구력이 부족해서 진행 불가
                PunchScale1RewindCookingGreyIcon();
                return;
            }

            // The price grows linearly with the index: a base of 10 and a step of 5 at index 2
            // give 10 + 5 * 2 = 20. If TryUseCurrency returns false, the method ends with no
            // change.
            int curPrice = m_price + m_additionalPrice * m_selectedIndex;
            if (TryUseCurrency(curPrice))
            {
                // 성공
                UseCurrency(curPrice);
                // After spending, the price text is redrawn against the new balance and the buffs
                // are granted. The grey icons are reset after 0.3 seconds, the same delay passed
                // to Close.
                RefreshCurrency();
                AddCookingBuff();
                PunchScale1RewindCookingIcon();
                CoroutineNextTimer(0.3f, SetCookingGreyIcons);

                Close(0.3f);
                // m_isDecided stops LateUpdate from taking more input while the close is pending.
                m_isDecided = true;

                return;
            }
        }

        /// <summary>
        /// 변경 될 때 호출
        /// </summary>
        public void Refresh()
        {
            RefreshCurrency();
            RefreshArrow();
            // SetTierRange writes fixed bounds each time, and the MaxIndex it sets limits
            // MoveRight.
            SetTierRange();
            SetCookingName();
            SetCookingTier();
            SetCookingIcons();
            SetCookingDesc();
            SetCookingStory();
            SetCookingGreyIcons();
            MoveLayout();
        }

        protected void MoveLayout()
        {
            if (GridLayoutGroup != null)
            {
                // m_positions has five entries, so m_selectedIndex must stay within 0 to 4 here.
                // DOLocalMove tweens the row to that position over LAYOUT_MOVE_DURATION.
                Vector3 pos = m_positions[m_selectedIndex];
                if (GridLayoutGroup.transform != null)
                {
                    GridLayoutGroup.transform.DOLocalMove(pos, LAYOUT_MOVE_DURATION);
                }
            }
        }

        public void SetAffinity(int affinity)
        {
            m_affinity = affinity;
        }

        public void SetPrice(int price, int additionalPrice)
        {
            m_price = price;
            m_additionalPrice = additionalPrice;
        }

        public void SetCookingNames(int[] cookingNames)
        {
            m_cookingTIDs = cookingNames;
        }

        public void SetTierBuff(int tier, int[] tierBuff)
        {
            // Existing entries for the tier are dropped first, so calling again replaces the buff
            // list instead of appending to it.
            if (cookingTierBuff.ContainsKey(tier))
            {
                cookingTierBuff.Remove(tier);
            }
            for (int i = 0; i < tierBuff.Length; i++)
            {
                cookingTierBuff.Add(tier, tierBuff[i]);
            }
        }

        private void SetTierRange()
        {
            // Fixed tiers: with minTier 1 and maxTier 3, RefreshArrow shows the left arrow at
            // indices 2 and 3 and the right arrow at indices 0 to 2.
            minTier = 1;
            maxTier = 3;
            MaxIndex = 3;
        }

        private void SetCookingIcons()
        {
            for (int i = 0; i < CookingIcons.Length; i++)
            {
                // Icon slots past the number of dish ids keep their current sprites.
                if (i < m_cookingTIDs.Length)
                {
                    // Each dish id becomes its CookingNames value, whose lowercase name completes
                    // the sprite name. The same sprite goes to the colour icon and the grey icon
                    // so they match, and a missing sprite leaves both unchanged.
                    CookingNames cookingName = BitConvert.IntToEnum32<CookingNames>(m_cookingTIDs[i]);
                    Sprite texture = ResourceManager.LoadSprite("icon_food_" + cookingName.ToString().ToLower());
                    if (texture != null)
                    {
                        CookingIcons[i].SetSprite(texture);
                        CookingGreyIcons[i].SetSprite(texture);
                    }
                }
            }
        }

        private void SetCookingGreyIcons()
        {
            // CookingGreyIcons must be at least as long as CookingIcons. With affinity 1 and index
            // 0 selected, icon 0 is uncovered and every other icon is grey.
            for (int i = 0; i < CookingIcons.Length; i++)
            {
                if (i > m_affinity)
                {
                    // 제한 단계 이후의 모든것은 항상 회색
                    CookingGreyIcons[i].SetActive(true);
                }
                else
                {
                    // 제한이하의 단계, 활성화 되어있는 이미지는 비활성화
                    CookingGreyIcons[i].SetActive((i != m_selectedIndex));
                }
            }
        }

        private void SetCookingName()
        {
            if (NameText != null)
            {
                string name = StringGetter.GetCookingName(m_cookingTIDs[m_selectedIndex]);
                NameText.SetText(name);
            }
        }

        private void SetCookingTier()
        {
            if (TierText != null)
            {
                // The shared stringBuilder is cleared first. Then one star is appended per tier,
                // index + 1 in all, so index 2 gives three stars.
                stringBuilder.Clear();
                for (int i = 0; i <= m_selectedIndex; i++)
                {
                    stringBuilder.Append("★");
                }
                TierText.SetText(stringBuilder.ToString());
            }
        }

        private void SetCookingDesc()
        {
            if (DescText != null)
            {
                stringBuilder.Clear();
                // Within the affinity, the text is the heal line, a blank line, then the tier
                // buffs. Above it, the NeedAffinity string is formatted with the 1-based tier, so
                // index 3 shows 4.
                if (m_selectedIndex <= m_affinity)
                {
                    AddHealBuffContent(); // 회복 버프
                    AddBuffContent(); // 얻을 버프

                    DescText.SetText(stringBuilder.ToString());
                }
                else
                {
                    string rawDesc = string.Format(Data.JsonDataManager.FindStringClone("NeedAffinity"), m_selectedIndex + 1);
                    DescText.SetText(StringGetter.ToErrorString(rawDesc));
                }
            }
        }

        private void AddHealBuffContent()
        {
            // The heal amount is looked up at level index + 1, the same level AddCookingBuff
            // grants on purchase.
            float damage = BuffEx.GetBuffDamage(BuffNames.Cooking_Heal, 1, m_selectedIndex + 1);
            string rawDesc = StringGetter.GetCookingDesc(BuffNames.Cooking_Heal, damage);
            stringBuilder.AppendLine(rawDesc);
            stringBuilder.AppendLine();
        }

        private void AddBuffContent()
        {
            BuffNames nameEnum;
            float[] floatService;
            string rawDesc;

            // Reads the list keyed by the selected index, and stat values are taken with the
            // literal arguments 1, 1. The last entry is appended without a newline, so the text
            // does not end in a blank line.
            int buffCount = cookingTierBuff[m_selectedIndex].Count;
            for (int i = 0; i < buffCount; i++)
            {
                nameEnum = BitConvert.IntToEnum32<BuffNames>(cookingTierBuff[m_selectedIndex][i]);
                floatService = BuffEx.GetBuffStatValuesToString(nameEnum, 1, 1);
                rawDesc = StringGetter.GetCookingDesc(nameEnum, floatService);
                if (i != buffCount - 1)
                {
                    stringBuilder.AppendLine(rawDesc);
                }
                else
                {
                    stringBuilder.Append(rawDesc);
                }
            }
        }

        private void SetCookingStory()
        {
            if (StoryText != null)
            {
                // Above the affinity, or when no story text exists, the story text is cleared.
                if (m_selectedIndex <= m_affinity)
                {
                    var storyScript = StringGetter.GetCookingStory(m_cookingTIDs[m_selectedIndex]);
                    if (!string.IsNullOrEmpty(storyScript))
                    {
                        StoryText.SetText(storyScript);
                    }
                    else
                    {
                        StoryText.ResetText();
                    }
                }
                else
                {
                    StoryText.ResetText();
                }
            }
        }

        private void RefreshCurrency()
        {
            if (PriceCurrency != null)
            {
                var price = m_price + m_additionalPrice * m_selectedIndex;
                // The price is shown plainly when TryUse for Gem returns true and as an error
                // string otherwise. Its colour is white within the affinity and red above it.
                if (GameApp.data.currency.TryUse(CurrencyNames.Gem, price))
                {
                    PriceCurrency.SetText(price.ToString());
                }
                else
                {
                    PriceCurrency.SetText(StringGetter.ToErrorString(price));
                }
                PriceCurrency.ActivateIcon();

                if (m_selectedIndex <= m_affinity)
                {
                    PriceCurrency.SetTextColor(Color.white);
                }
                else
                {
                    PriceCurrency.SetTextColor(Color.red);
                }
            }
        }

        private void RefreshArrow()
        {
            LeftArrow.SetActive(m_selectedIndex > minTier);
            RightArrow.SetActive(m_selectedIndex < maxTier);
        }

        private bool TryUseCurrency(int price)
        {
            // Returns the TryUse result, and Decide then spends the amount through UseCurrency.
            if (GameApp.data.currency.TryUse(CurrencyNames.Gem, price))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void UseCurrency(int price)
        {
            GameApp.data.currency.Use(CurrencyNames.Gem, price);
        }

        private void AddCookingBuff()
        {
            // Grants happen only when the selected index has an entry in cookingTierBuff. Each
            // buff id is then added to the cooking data, the heal buff at level index + 1 goes to
            // the player, and the purchase is registered.
            if (cookingTierBuff.ContainsKey(m_selectedIndex))
            {
                IList<int> collections = cookingTierBuff[m_selectedIndex];
                for (int i = 0; i < collections.Count; i++)
                {
                    var value = collections[i];
                    GameApp.data.cooking.Add(value);
                }
                CharacterManager.playerCharacter.buffSystem.Add(BuffNames.Cooking_Heal, 1, m_selectedIndex + 1);
                GameApp.data.cooking.RegisterPurchasedCooking();
            }
        }

        private void PunchScale1RewindCookingIcon()
        {
            CookingIcons[m_selectedIndex].PunchScale1Rewind();
        }

        private void PunchScale1RewindCookingGreyIcon()
        {
            CookingGreyIcons[m_selectedIndex].PunchScale1Rewind();
        }
    }
}
