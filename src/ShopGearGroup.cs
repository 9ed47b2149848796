/*
 * Coordinates a row of ShopGear slots. PickCandidates draws gear names from the gacha tables, or
 * SetCandidates supplies them; SetupGears then hands them to the slots by index. The Activate
 * variants reveal the slots one after another and lock those past the affinity count. Discounts
 * are broadcast to every slot, and Exit fires OnExit once the player has left all slots.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public class ShopGearGroup : XBehaviour {
        public GachaNames[] Gachas;
        public ShopGear[] Gears;

        public XEvent OnExit;

        /// <summary>
        /// Only this many leading entries of Gachas produce a candidate.
        /// </summary>
        private const int kRiskGearGroupGearCount = 3;

        private List<GearNames> m_gearCandidates = new List<GearNames>();
        private Deck<int> m_deck = new Deck<int>();

        /// <summary>
        /// Called by a slot when the player leaves it. It returns while any slot still has the
        /// player inside, so OnExit fires only on the last exit.
        /// </summary>
        public void Exit() {
            for (int i = 0; i < Gears.Length; i++) {
                if (Gears[i].IsInPlayer) {
                    return;
                }
            }

            if (OnExit != null) {
                OnExit.Invoke();
            }
        }

        /// <summary>
        /// For each gacha, builds a deck of gear TIDs of that gacha's grade, leaving out gear
        /// already picked so candidates do not repeat, then shuffles the deck and draws one. The
        /// drawn TID is cast straight to GearNames, so TIDs must equal their GearNames values.
        /// </summary>
        public GearNames[] PickCandidates() {
            m_gearCandidates.Clear();

            for (int i = 0; i < Gachas.Length; i++) {
                m_deck.Clear();
                var gearDatas = JsonDataManager.FindGearDataCloneWithType(GachaEx.GachaGrade(Gachas[i]));
                for (int j = 0; j < gearDatas.Length; j++) {
                    if (!m_gearCandidates.Contains(gearDatas[j].Name)) {
                        m_deck.Add(gearDatas[j].TID);
                    }
                }
                m_deck.Shuffle();

                if (i < kRiskGearGroupGearCount) {
                    var gear = m_deck.Pick().IntToEnum32<GearNames>();
                    m_gearCandidates.Add(gear);
                }
            }

            return m_gearCandidates.ToArray();
        }

        /// <summary>
        /// Returns true when Gears is null or every slot holds None, meaning no slot has been set
        /// up yet.
        /// </summary>
        public bool CheckUnsetGears() {
            if (Gears != null) {
                for (int i = 0; i < Gears.Length; i++) {
                    if (Gears[i].GearName != GearNames.None) {
                        return false;
                    }
                }
            }

            return true;
        }

        public void SetCandidates(GearNames[] gearCandidates) {
            m_gearCandidates.Clear();
            m_gearCandidates.AddRange(gearCandidates);
        }

        /// <summary>
        /// Slot i gets candidate i. Slots beyond the candidate count get None, which TryActivate
        /// rejects, so those slots are deactivated when revealed.
        /// </summary>
        public void SetupGears() {
            if (Gears != null) {
                for (int i = 0; i < Gears.Length; i++) {
                    GearNames candidate = GearNames.None;
                    if (m_gearCandidates.Count > i) {
                        candidate = m_gearCandidates[i];
                    }

                    Gears[i].Setup(candidate);
                }
            }
        }

        public void UnlockGears() {
            for (int i = 0; i < Gears.Length; i++) {
                Gears[i].Unlock();
            }
        }

        /// <summary>
        /// The first affinity slots are unlocked and the rest are locked. Example: affinity 2 over
        /// four slots unlocks slots 0 and 1 and locks 2 and 3; an affinity of 0 or less locks every
        /// slot.
        /// </summary>
        public void LockGearsWithAffinity(int affinity) {
            for (int i = 0; i < Gears.Length; i++) {
                if (i >= affinity) {
                    Gears[i].Lock();
                } else {
                    Gears[i].Unlock();
                }
            }
        }

        public void ActivateGears() {
            if (Gears == null) {
                return;
            }

            for (int i = 0; i < Gears.Length; i++) {
                // Staggers the reveal: slot 0 after 1.0 s, slot 1 after 1.1 s, slot 2 after 1.2 s.
                var delay = 1f + 0.1f * i;
                StartCoroutine(ProcessActivateGear(Gears[i], delay));
            }
        }

        public void ActivateGears(int affinity) {
            if (Gears == null) {
                return;
            }

            for (int i = 0; i < Gears.Length; i++) {
                var delay = 1f + 0.1f * i;
                var islocked = i >= affinity;
                StartCoroutine(ProcessActivateGear(Gears[i], delay, islocked));
            }
        }

        /// <summary>
        /// Works like ActivateGears(int), except that a slot whose gear the player already owns is
        /// deactivated at once instead of revealed.
        /// </summary>
        public void ActivateGearsWithOutContains(int affinity) {
            if (Gears == null) {
                return;
            }

            for (int i = 0; i < Gears.Length; i++) {
                if (!GameApp.data.gear.ContainsKey(Gears[i].GearName)) {                   
                    var delay = 1f + 0.1f * i;
                    var islocked = i >= affinity;
                    StartCoroutine(ProcessActivateGear(Gears[i], delay, islocked));

                } else {
                    Gears[i].Deactivate();
                }
            }
        }

        public void DeactiveGears() {
            if (Gears == null) {
                return;
            }

            for (int i = 0; i < Gears.Length; i++) {
                Gears[i].Deactivate();
            }
        }

        /// <summary>
        /// Activate must run before Lock or Unlock, because both only show the lock icon or reopen
        /// the sensor on an active slot. A slot whose TryActivate fails is deactivated instead.
        /// </summary>
        private IEnumerator ProcessActivateGear(ShopGear riskGear, float delayTime, bool isLocked = false) {
            if (riskGear != null) {
                yield return new WaitForSeconds(delayTime);

                var isActive = riskGear.TryActivate();
                if (isActive) {
                    riskGear.Activate();
                    if (isLocked) {
                        riskGear.Lock();
                    } else {
                        riskGear.Unlock();
                    }
                } else {
                    riskGear.Deactivate();
                }
            }
        }

        /// <summary>
        /// Each slot subtracts the amount in its own GetPrice, so it is not split across the slots.
        /// </summary>
        public void SetDiscountPrice(int price) {
            for (int i = 0; i < Gears.Length; i++) {
                Gears[i].SetDiscountPrice(price);
            }
        }

        public void SetDiscountRate(float rate) {
            for (int i = 0; i < Gears.Length; i++) {
                Gears[i].SetDiscountRate(rate);
            }
        }
    }
}
