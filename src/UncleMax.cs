/*
 * Runs the cooking vendor NPC: when the player spawns it either picks a fresh set of four dishes
 * and their buffs, one set per tier, or reloads the set already stored in GameApp.data.cooking. It
 * then hands that set to the cooking dialog when the player operates it. The picks live in the
 * shared cooking data, so they survive respawns until a custom stage move clears them.
 * m_cookingBuffCount is a snapshot of the stored cooking count at spawn. On dialog close it is
 * compared against the live count to decide whether a purchase happened.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data.Game;
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class UncleMax : NPC
    {
        /// <summary>
        /// Dish pools per tier, converted to int TIDs before picking; tiers 1 to 4 hold 6, 5, 4 and
        /// 6 dishes.
        /// </summary>
        CookingNames[] Tier1Cooking = new CookingNames[] { CookingNames.PineapplePizza, CookingNames.ChocolateCookies, CookingNames.SparklingWater, CookingNames.ProteinBar, CookingNames.OldTunaCan, CookingNames.MansOnigiri };
        CookingNames[] Tier2Cooking = new CookingNames[] { CookingNames.DeluxeBurger, CookingNames.Hotdog, CookingNames.DimSum, CookingNames.FishAndChips, CookingNames.PinkDonut };
        CookingNames[] Tier3Cooking = new CookingNames[] { CookingNames.TurkeyDish, CookingNames.TomahawkSteak, CookingNames.SmokedBarbecue, CookingNames.ChefsSalad };
        CookingNames[] Tier4Cooking = new CookingNames[] { CookingNames.ChocolateCake, CookingNames.JembasBread, CookingNames.FreshBean, CookingNames.SmokedSalmon, CookingNames.StrawberryGateau, CookingNames.LobsterDish };
        /// <summary>
        /// Buff pools per tier with 3, 6, 8 and 6 entries; PickTierNBuffs draws 1, 2, 2 and 3 of
        /// them, so every draw fits inside its pool.
        /// </summary>
        BuffNames[] Tier1Buff = new BuffNames[] { BuffNames.Cooking_1_SkillCooldownReduction, BuffNames.Cooking_1_FixedMaxHealth, BuffNames.Cooking_1_MoveSpeed };
        BuffNames[] Tier2Buff = new BuffNames[] { BuffNames.Cooking_2_SkillManaConsumption, BuffNames.Cooking_2_FixedMaxMana, BuffNames.Cooking_2_ReloadDurationReduction, BuffNames.Cooking_2_Evasion, BuffNames.Cooking_2_SubWeaponDamage, BuffNames.Cooking_2_FixedMaxHealth };
        BuffNames[] Tier3Buff = new BuffNames[] { BuffNames.Cooking_3_SkillManaConsumption, BuffNames.Cooking_3_FixedMaxMana, BuffNames.Cooking_3_CriticalTotalChance, BuffNames.Cooking_3_CriticalTotalDamage, BuffNames.Cooking_3_SkillDamage, BuffNames.Cooking_3_FixedMaxHealth, BuffNames.Cooking_3_SkillCooldownReduction, BuffNames.Cooking_3_AttackDamage };
        BuffNames[] Tier4Buff = new BuffNames[] { BuffNames.Cooking_4_AdditionalDashCount, BuffNames.Cooking_4_Evasion, BuffNames.Cooking_4_DamageReduction, BuffNames.Cooking_4_FixedMaxHealth, BuffNames.Cooking_4_CriticalTotalDamage, BuffNames.Cooking_4_TotalDamage };

        /// <summary>
        /// Passed unchanged to the dialog through SetPrice; how the two combine is decided there.
        /// </summary>
        public int DefaultPrice = 50;
        public int AdditionalPrice = 50;

        /// <summary>
        /// Four TIDs, index 0 to 3 matching tiers 1 to 4 and the order they are registered in and
        /// read back from the cooking data.
        /// </summary>
        int[] m_pickedCookingTIDs;
        int[] m_pickedTier1Buff;
        int[] m_pickedTier2Buff;
        int[] m_pickedTier3Buff;
        int[] m_pickedTier4Buff;
        /// <summary>
        /// Cooking count taken at spawn and never updated afterwards, so OnClosedDialog can tell
        /// whether anything was bought since.
        /// </summary>
        int m_cookingBuffCount;

        //-----------------------------------------------------------
        // Property:
        //-----------------------------------------------------------
        public override NpcNames NpcName => NpcNames.UncleMax;
        public override TutorialNames TutorialName => TutorialNames.MeetUncleMax;

        //-----------------------------------------------------------
        // GlobalEvent:
        //-----------------------------------------------------------
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // A custom stage move wipes the stored picks and purchases, so this must be registered
            // for as long as the NPC lives and removed in the matching unregister.
            GlobalEvent<int>.Register(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, OnCustomStageMoved);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int>.Unregister(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, OnCustomStageMoved);
        }

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();

            // Slot 0 having CookingTID 0 is taken to mean no set is stored yet, so a new one is
            // rolled and registered in tier order.
            XCooking cooking = GameApp.data.cooking.GetPickedCookingBuffs(0);
            if (cooking.CookingTID == 0)
            {
                m_pickedCookingTIDs = PickCookingTIDs();
                m_pickedTier1Buff = PickTier1Buffs();
                m_pickedTier2Buff = PickTier2Buffs();
                m_pickedTier3Buff = PickTier3Buffs();
                m_pickedTier4Buff = PickTier4Buffs();

                // Registration order matters: the restore path below reads slots 0 to 3 back as
                // tiers 1 to 4.
                GameApp.data.cooking.RegisterPickedCooking(m_pickedCookingTIDs[0], m_pickedTier1Buff);
                GameApp.data.cooking.RegisterPickedCooking(m_pickedCookingTIDs[1], m_pickedTier2Buff);
                GameApp.data.cooking.RegisterPickedCooking(m_pickedCookingTIDs[2], m_pickedTier3Buff);
                GameApp.data.cooking.RegisterPickedCooking(m_pickedCookingTIDs[3], m_pickedTier4Buff);

                m_cookingBuffCount = GameApp.data.cooking.Count;
                return;
            }

            // Restore path: the stored set is reused, so the same dishes and buffs are offered
            // again after a respawn.
            XCooking cooking2 = GameApp.data.cooking.GetPickedCookingBuffs(1);
            XCooking cooking3 = GameApp.data.cooking.GetPickedCookingBuffs(2);
            XCooking cooking4 = GameApp.data.cooking.GetPickedCookingBuffs(3);

            m_pickedCookingTIDs = new int[] { cooking.CookingTID, cooking2.CookingTID, cooking3.CookingTID, cooking4.CookingTID };
            m_pickedTier1Buff = cooking.CookingBuffs;
            m_pickedTier2Buff = cooking2.CookingBuffs;
            m_pickedTier3Buff = cooking3.CookingBuffs;
            m_pickedTier4Buff = cooking4.CookingBuffs;

            m_cookingBuffCount = GameApp.data.cooking.Count;
        }

        protected void OnCustomStageMoved(int customStageTID)
        {
            // Clears both picks and purchases. The next spawn then no longer finds the previous
            // set under slot 0.
            GameApp.data.cooking.UnregisterPickedCooking();
            GameApp.data.cooking.UnregisterPurchasedCooking();
        }

        protected override void OnCloseTalkbox()
        {
            base.OnCloseTalkbox();

            // Closing the first talk completes the tutorial, and the exclamation goes with it,
            // since TrySpawnExclamation only allows it before completion.
            CompleteTutorial();
            DespawnExclamation();
        }

        public override bool TryOperate()
        {
            // Refuses to operate once the cooking data reports sold out.
            return !GameApp.data.cooking.IsSoldOut;
        }

        public override void Operate()
        {
            base.Operate();

            ActivateProcess();
            OpenDialog();

            // Both prompts are removed while the dialog is open. OnClosedDialog decides which of
            // them come back.
            DespawnTalkInteraction();
            DespawnInteraction();
        }

        /// <summary>
        /// Depends on OnPlayerCharacterSpawned having filled the picked arrays first; otherwise
        /// null arrays are passed to the dialog.
        /// </summary>
        protected void OpenDialog()
        {
            XDialog dialog = DialogManager.Get(DialogNames.UncleMaxCooking);
            if (dialog != null)
            {
                // Built before Open but only applied through Setup after the cooking fields are
                // filled.
                object[] parameters = new object[] { FloatyPoint };
                dialog.Open();
                {
                    DialogUncleMaxCooking uncleMaxCooking = dialog as DialogUncleMaxCooking;
                    if (uncleMaxCooking != null)
                    {
                        uncleMaxCooking.SetPrice(DefaultPrice, AdditionalPrice);
                        uncleMaxCooking.SetAffinity(Affinity);
                        uncleMaxCooking.SetCookingNames(m_pickedCookingTIDs);
                        // The first argument is the zero-based tier index, matching positions in
                        // m_pickedCookingTIDs.
                        uncleMaxCooking.SetTierBuff(0, m_pickedTier1Buff);
                        uncleMaxCooking.SetTierBuff(1, m_pickedTier2Buff);
                        uncleMaxCooking.SetTierBuff(2, m_pickedTier3Buff);
                        uncleMaxCooking.SetTierBuff(3, m_pickedTier4Buff);
                        uncleMaxCooking.Refresh();
                    }
                }
                dialog.Setup(parameters);
                dialog.SetClosedCallback(OnClosedDialog);
                dialog.SetFollowing(transform);
            }
        }

        /// <summary>
        /// Example: a count of 0 at spawn and 1 after buying marks the NPC operated and keeps its
        /// prompt hidden. With no purchase the count stays 0, so the NPC resets and its prompt can
        /// respawn. Because the snapshot is not refreshed, later closes after a purchase also take
        /// the operated branch.
        /// </summary>
        protected void OnClosedDialog()
        {
            Operated();

            if (m_cookingBuffCount < GameApp.data.cooking.Count)
            {
                m_isOperated = true;
                DespawnInteraction();
            }
            else
            {
                m_isOperated = false;

                if (TrySpawnInteraction())
                {
                    SpawnInteraction();
                }
            }

            // The talk prompt is offered again whether or not a purchase happened.
            if (TrySpawnTalkInteraction())
            {
                SpawnTalkInteraction();
            }

            DespawnExclamation();
            DeactiveProcess();
        }

        public override bool TrySpawnInteraction()
        {
            // The sold-out check runs first, so the base block flag only matters while stock
            // remains.
            return !GameApp.data.cooking.IsSoldOut && base.TrySpawnInteraction();
        }

        protected override bool TrySpawnExclamation()
        {
            return !CheckCompleteTutorial();
        }

        //-----------------------------------------------------------
        // Function:
        //-----------------------------------------------------------
        int[] PickCookingTIDs()
        {
            // Draws one dish per tier, returned in tier order 1 to 4.
            int cooking1 = Pick(EnumConverter.ToInt(Tier1Cooking));
            int cooking2 = Pick(EnumConverter.ToInt(Tier2Cooking));
            int cooking3 = Pick(EnumConverter.ToInt(Tier3Cooking));
            int cooking4 = Pick(EnumConverter.ToInt(Tier4Cooking));
            return new int[] { cooking1, cooking2, cooking3, cooking4 };
        }

        int[] PickTier1Buffs()
        {
            return Pick(EnumConverter.ToInt(Tier1Buff), 1);
        }

        int[] PickTier2Buffs()
        {
            return Pick(EnumConverter.ToInt(Tier2Buff), 2);
        }

        int[] PickTier3Buffs()
        {
            return Pick(EnumConverter.ToInt(Tier3Buff), 2);
        }

        int[] PickTier4Buffs()
        {
            return Pick(EnumConverter.ToInt(Tier4Buff), 3);
        }

        /// <summary>
        /// One deck shared by both Pick overloads; each call clears and refills it, so no state
        /// carries between draws.
        /// </summary>
        Deck<int> m_deck = new Deck<int>();
        /// <summary>
        /// Returns one random entry of content by shuffling the whole pool and drawing from it.
        /// </summary>
        int Pick(int[] content)
        {
            m_deck.Clear();
            m_deck.Set(content);
            m_deck.Shuffle();
            return m_deck.Pick();
        }

        /// <summary>
        /// Shuffles the pool and copies entries 0 through count-1 of the shuffled deck, giving a
        /// random subset of size count.
        /// </summary>
        int[] Pick(int[] content, int count)
        {
            m_deck.Clear();
            m_deck.Set(content);
            m_deck.Shuffle();
            int[] r_values = new int[count];
            for (int i = 0; i < count; i++)
            {
                r_values[i] = m_deck.Get(i);
            }
            return r_values;
        }
    }
}
