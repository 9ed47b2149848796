/*
 * A paid gear shop box. At start it picks three distinct gears from its gacha grade and shows them
 * locked in its Gears slots. The gears are spawned when the operate animation event fires. Buying
 * spends the currency and records the box's SID in progress. On each STAGE_STARTED, an already
 * used box is despawned. Operated is replaced so that it only forces the candidate gears to their
 * operated state.
 */
using System.Collections.Generic;
using ObmeRix.Data;

namespace ObmeRix {

    public class MultishopGearBox : MapObject {

        public GachaNames GachaName;
        public GearForSelect[] Gears;

        int[] m_candidateTIDs;
        GearNames[] m_candidateGearNames;


        /// <summary>
        /// Number of candidates picked. Slots in Gears beyond this count are left untouched. With
        /// fewer Gears slots, the extra candidates are never shown.
        /// </summary>
        const int kMultishopGearBoxGearCount = 3;

        protected override void OnInit() {
            base.OnInit();

            Generate();
        }

        protected override void OnStart() {
            base.OnStart();

            PickCandidates();
            SetupCandidates();
        }


        #region Event

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        #endregion Event

        protected void OnStageStarted() {
            if (GameApp.data.progress.ContainsUsedObject(SID)) {
                Despawn();
                DespawnSensorInteractions();
            }
        }

        #region Operate

        /// <summary>
        /// Unlike ItemBox, this has no free path. Currency is checked without testing for
        /// CurrencyNames.None.
        /// </summary>
        public override void Operate() {
            if (IsOperated) {
                return;
            }

            if (GameApp.data.currency.TryUseWithUI(Currency, Price)) {
                GameApp.data.currency.Use(Currency, Price);
                // The SID is recorded before base.Operate. OnStageStarted reads it to remove the
                // box at later stage starts.
                GameApp.data.progress.AddUsedObject(SID);
                base.Operate();
            }
            else {
                if (m_sensor != null) {
                    m_sensor.PressPriceInteraction();
                }
            }
        }

        #endregion Operate

        #region Operated

        /// <summary>
        /// Does not call the base. m_isOperated stays set, but the animator, operated callback,
        /// sound, effect and layer change are skipped.
        /// </summary>
        public override void Operated() {
            OperatedCandidates();
        }

        #endregion Operated

        public override void OnAnimationOperateEvent() {
            SpawnCandidates();
        }

        /// <summary>
        /// Each round rebuilds the deck from the grade's gear list, leaving out TIDs already chosen
        /// in foods, then shuffles and picks one. For example, with TIDs 5, 7 and 9, picking 7
        /// first leaves only 5 and 9 for round two.
        /// </summary>
        protected void PickCandidates() {
            List<int> foods = new List<int>();
            m_candidateTIDs = new int[kMultishopGearBoxGearCount];
            m_candidateGearNames = new GearNames[kMultishopGearBoxGearCount];

            var picker = new Deck<int>();
            for (int i = 0; i < kMultishopGearBoxGearCount; i++) {
                var gearFilters = JsonDataManager.FindGearDataCloneWithType(GachaEx.GachaGrade(GachaName));
                for (int j = 0; j < gearFilters.Length; j++) {
                    if (!foods.Contains(gearFilters[j].TID)) {
                        picker.Add(gearFilters[j].TID);
                    }
                }
                picker.Shuffle();
                int tid = picker.Pick();
                var name = BitConvert.IntToEnum32<GearNames>(tid);

                m_candidateTIDs[i] = tid;
                m_candidateGearNames[i] = name;

                foods.Add(tid);
                // Clearing stops this round's leftovers from entering the next round's deck.
                picker.Clear();
            }
        }

        /// <summary>
        /// Gears[i] is paired with candidate i, and only slots up to the candidate count are set up
        /// and locked.
        /// </summary>
        protected void SetupCandidates() {
            for (int i = 0; i < Gears.Length; i++) {
                if (i < m_candidateGearNames.Length) {
                    Gears[i].Setup(m_candidateGearNames[i]);
                    Gears[i].Lock();
                }
            }
        }

        protected void SpawnCandidates() {
            for (int i = 0; i < Gears.Length; i++) {
                if (i < m_candidateGearNames.Length) {
                    Gears[i].Spawn();
                }
            }
        }

        protected void OperatedCandidates() {
            for (int i = 0; i < Gears.Length; i++) {
                if (i < m_candidateGearNames.Length) {
                    Gears[i].ForceOperated();
                }
            }
        }
    }
}
