/*
 * Honk runs a restockable gear shop. Before the EnterHonkCar tutorial, the gears are hidden and a
 * talk starts automatically when the player spawns. Closing that talk activates and unlocks the
 * gears and completes the tutorial. After that, each paid operate re-picks gears, updates the
 * shown restock price and blocks input for 1.5 seconds. The shop discount scales with affinity.
 */
using UnityEngine.Events;

namespace ObmeRix
{
    public class Honk : NPC
    {
        public ShopGearGroup LinkedShopGearGroup;

        public override TutorialNames TutorialName { get { return TutorialNames.EnterHonkCar; } }

        #region Event Methods

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();

            if (!CheckCompleteTutorial())
            {
                // Gears stay hidden until the intro talk has been closed.
                DeactiveGears();

                if (TryTalk())
                {
                    Talk();
                }
            }
            else
            {
                ActivateGears();
            }
        }

        protected override void OpenTalkBoxImmediately()
        {
            base.OpenTalkBoxImmediately();

            DespawnInteraction();
            DespawnTalkInteraction();
        }

        protected override void OnCloseTalkbox()
        {
            if (!CheckCompleteTutorial())
            {
                ActivateGears();
                UnlockGears();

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

            // Input unlocking and the talk reset are deferred to the end of the frame.
            StartCoroutine(ProcessClearTutorial());
        }

        public override bool TryOperate()
        {
            // Operating is refused unless TryUseCurrencyWithUI succeeds, and that check runs
            // before the base check.
            if (!TryUseCurrencyWithUI())
            {
                return false;
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            // The price shown on the sensor is updated to GetPrice's value after this operate.
            ChangePriceInteraction(GetPrice());
            ActivateGears();

            StartCoroutine(ProcessBlockOperate());
        }

        #endregion Event Methods

        #region Operate Methods

        public int AddtionalRestockPrice = 50;

        public float DiscountRate = 0.15f;

        protected override int GetPrice()
        {
            // The restock price rises linearly with m_operatioonCount, e.g. Price 100,
            // AddtionalRestockPrice 50 and a count of 2 give 200.
            return Price + (AddtionalRestockPrice * m_operatioonCount);
        }

        protected float GetDiscountRate()
        {
            // Scales linearly with affinity, e.g. 0.15 × 3 = 0.45.
            return DiscountRate * Affinity;
        }

        private void ChangePriceInteraction(int price)
        {
            if (Sensor != null)
            {
                Sensor.ChangePriceInteraction(Currency, price);
            }
        }

        private System.Collections.IEnumerator ProcessBlockOperate()
        {
            // Input is locked and interactions removed for 1.5 seconds, then both are restored and
            // the flag cleared.
            GameOption.LockCharacterInput();

            m_isOperated = true;

            DespawnInteraction();
            DespawnTalkInteraction();

            yield return new UnityEngine.WaitForSeconds(1.5f);

            GameOption.UnlockCharacterInput();

            // This goes through the overridden SpawnInteraction, so the affinity check still
            // applies here.
            SpawnInteraction();
            SpawnTalkInteraction();

            m_isOperated = false;
        }

        private System.Collections.IEnumerator ProcessClearTutorial()
        {
            yield return new UnityEngine.WaitForEndOfFrame();

            GameOption.UnlockCharacterInput();

            IsStartTalk = false;
        }

        #endregion Operate Methods

        #region ShopGearGroup

        private void UnlockGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.UnlockGears();
            }
        }

        private void ActivateGears()
        {
            if (LinkedShopGearGroup != null)
            {
                // Each activation picks fresh candidates, sets them up and applies the current
                // discount before showing them.
                LinkedShopGearGroup.PickCandidates();
                LinkedShopGearGroup.SetupGears();
                LinkedShopGearGroup.SetDiscountRate(GetDiscountRate());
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

        #endregion ShopGearGroup

        #region Spawn Methods

        public override bool TrySpawnInteraction()
        {
            if (!CheckAffinityCondition())
            {
                return false;
            }

            return base.TrySpawnInteraction();
        }

        protected override void SpawnInteraction()
        {
            // Guarding here means every caller, including the restock coroutine, respects the
            // affinity condition.
            if (TrySpawnInteraction())
            {
                base.SpawnInteraction();
            }
        }

        #endregion Spawn Methods
    }
}
