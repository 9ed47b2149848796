/*
 * Shop NPC tied to a ShopGearGroup. Before its tutorial the gears are off and talk starts
 * automatically when the player spawns; closing that first talk activates and unlocks the gears
 * and completes the tutorial. Each later operate is a paid restock: the price rises by
 * AddtionalRestockPrice per operation, gears are re-picked with an affinity-based discount, and
 * input is blocked for 1.5 seconds before Sophia can be operated again.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class Sophia : NPC
    {
        public ShopGearGroup LinkedShopGearGroup;
        public int AddtionalRestockPrice = 50;
        public int DiscountPrice = 100;

        /// <summary>
        /// Holds the price for the next restock, computed right after the operation count
        /// increases.
        /// </summary>
        private int m_sophiaPrice;

        public override TutorialNames TutorialName
        {
            get
            {
                return TutorialNames.EnterSophiaLaboratory;
            }
        }

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();

            // NpcName is not overridden, so the inspector Name field identifies this NPC.
            if (!CheckCompleteTutorial())
            {
                DeactiveGears();

                if (TryTalk())
                {
                    Talk();
                }
            }
            else
            {
                ActivateRiskGears();
                SpawnPriceInteraction();
            }
        }

        /// <summary>
        /// Icons are hidden only once the box is actually open, after any delay.
        /// </summary>
        protected override void OpenTalkBoxImmediately()
        {
            base.OpenTalkBoxImmediately();

            DespawnInteraction();
            DespawnTalkInteraction();
        }

        /// <summary>
        /// Does not call base: input unlock and clearing IsStartTalk happen one frame later in
        /// ProcessClearTutorial, and the close event and m_isOperated reset are not run here.
        /// </summary>
        protected override void OnCloseTalkbox()
        {
            if (!CheckCompleteTutorial())
            {
                ActivateRiskGears();
                UnlockGears();
                SpawnPriceInteraction();
                CompleteTutorial();
            }
            else
            {
                if (TrySpawnInteraction())
                {
                    SpawnInteraction();
                }

                if (TrySpawnTalkInteraction())
                {
                    SpawnTalkInteraction();
                }
            }

            DeactiveProcess();

            StartCoroutine(ProcessClearTutorial());
        }

        public override bool TryOperate()
        {
            // The currency check runs before the gear and lock checks.
            if (TryUseCurrencyWithUI() == false)
            {
                return false;
            }

            if (LinkedShopGearGroup != null)
            {
                if (LinkedShopGearGroup.CheckUnsetGears())
                {
                    return false;
                }
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            // Base Operate has already incremented the count, so this is the next price; with
            // Price 100 and AddtionalRestockPrice 50, the first restock shows 150.
            m_sophiaPrice = GetPrice();
            ChangePriceInteraction(m_sophiaPrice);
            ActivateRiskGears();

            StartCoroutine(ProcessBlockOperate());

            // While unset gears remain, the price icon is removed.
            if (LinkedShopGearGroup != null && LinkedShopGearGroup.CheckUnsetGears())
            {
                DespawnPriceInteraction();
            }
        }

        protected override int GetPrice()
        {
            // Example: Price 100, AddtionalRestockPrice 50, count 2 gives 200; count 0 gives Price
            // alone.
            int price = Price + (AddtionalRestockPrice * m_operatioonCount);
            return price;
        }

        private int GetDiscountPrice()
        {
            // Affinity minus 1 is clamped to 0..3, so with DiscountPrice 100, affinity 0 or 1
            // gives 0, affinity 3 gives 200, and affinity 6 caps at 300.
            return DiscountPrice * Mathf.Clamp(Affinity - 1, 0, 3);
        }

        private void ChangePriceInteraction(int price)
        {
            if (Sensor != null)
            {
                Sensor.ChangePriceInteraction(Currency, price);
            }
        }

        private IEnumerator ProcessBlockOperate()
        {
            GameOption.LockCharacterInput();

            // The flag stays set for the wait and is cleared at the end, so TryOperate keeps
            // refusing until the 1.5 seconds pass.
            m_isOperated = true;

            DespawnInteraction();
            DespawnTalkInteraction();

            yield return new WaitForSeconds(1.5f);

            GameOption.UnlockCharacterInput();

            if (TrySpawnInteraction())
            {
                SpawnInteraction();
            }

            if (TrySpawnTalkInteraction())
            {
                SpawnTalkInteraction();
            }

            m_isOperated = false;
        }

        private IEnumerator ProcessClearTutorial()
        {
            // Waits until the end of the frame before restoring input and clearing IsStartTalk.
            yield return new WaitForEndOfFrame();

            GameOption.UnlockCharacterInput();

            IsStartTalk = false;
        }

        private void UnlockGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.UnlockGears();
            }
        }

        /// <summary>
        /// Candidates are picked and set up before the discount is applied, and the gears are
        /// activated last.
        /// </summary>
        private void ActivateRiskGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.PickCandidates();
                LinkedShopGearGroup.SetupGears();

                int discountPrice = GetDiscountPrice();
                LinkedShopGearGroup.SetDiscountPrice(discountPrice);

                LinkedShopGearGroup.ActivateGears();
            }
        }

        private void DeactiveGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.DeactiveGears();
            }
        }

        /// <summary>
        /// Unset gears block the icon, and only a price above 0 counts, not merely a price other
        /// than 0.
        /// </summary>
        public override bool TrySpawnPriceInteraction()
        {
            if (LinkedShopGearGroup != null)
            {
                if (LinkedShopGearGroup.CheckUnsetGears())
                {
                    return false;
                }
            }

            if (Currency == CurrencyNames.None)
            {
                return false;
            }

            if (GetPrice() > 0)
            {
                return true;
            }

            return false;
        }

        public override bool TrySpawnInteraction()
        {
            if (LinkedShopGearGroup != null)
            {
                if (LinkedShopGearGroup.CheckUnsetGears())
                {
                    return false;
                }
            }

            if (CheckAffinityCondition() == false)
            {
                return false;
            }

            return base.TrySpawnInteraction();
        }

        /// <summary>
        /// Re-checks TrySpawnInteraction here, so a call that skips the check still obeys the gear
        /// and affinity rules.
        /// </summary>
        protected override void SpawnInteraction()
        {
            if (TrySpawnInteraction())
            {
                base.SpawnInteraction();
            }
        }
    }
}
