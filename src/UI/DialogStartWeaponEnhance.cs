/*
 * Shows a row of weapon enhance cards whose description count, lock threshold and price are all
 * set by the caller. SetCandidate, SetDescriptionCount, SetAffinity and SetCurrency only store
 * their values in fields. Setup then applies those values as it loads the current weapon's data,
 * fills and locks the cards, refreshes the held currency and highlights the first card. Input is
 * polled each frame until a successful Decide sets m_isDecided and closes the dialog.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
    public class DialogStartWeaponEnhance : XDialog
    {
        public const string kWeaponEnhanceIconTextureNameFormat = "weapon_lsymbol_{0}";

        public override DialogNames DialogName => DialogNames.StartWeaponEnhance;

        public List<UCWeaponEnhanceCandidateCard> WeaponEnhanceCandidates = new List<UCWeaponEnhanceCandidateCard>();

        public WeaponNames WeaponName;

        public EnhanceNames[] Candidates;

        public UCCurrency MyCurrency;

        private int m_candidateMaxCount;
        private int m_descriptionShowCount;
        /// <summary>
        /// Number of leading cards left unlocked, where 0 means no card is locked (see
        /// CheckLockCandidate).
        /// </summary>
        private int m_affinity;
        /// <summary>
        /// This currency and m_customPrice are handed to every filled card in RefreshCandidates.
        /// </summary>
        private CurrencyNames m_customCurrency;
        private int m_customPrice;
        private WeaponData m_weaponData;

        /// <summary>
        /// 매프레임마다 입력 갱신
        /// </summary>
        protected void LateUpdate()
        {
            if (m_isDecided)
            {
                return;
            }

            UpdateInput();
        }

        public override void Open()
        {
            base.Open();

            m_isDecided = false;
            m_selectedIndex = 0;
        }

        public override void Close()
        {
            // Sends the same closed event as DialogSelectWeaponEnhance.
            GlobalEvent.Send(GlobalEventType.UI_DIALOG_SELECT_WEAPON_ENHANCE_CLOSED);
            base.Close();
        }

        public override void Setup(object[] param)
        {
            // The setter methods must be called before Setup, since RefreshCandidates reads
            // Candidates and the stored description count, currency and affinity.
            WeaponName = GameApp.data.weapon.CurrentWeaponName;
            LoadWeaponData();
            RefreshCandidates();
            RefreshMyCurrency();
            OnMove();
        }

        public void SetCandidate(EnhanceNames[] deckCandidates)
        {
            Candidates = deckCandidates;
        }

        public void SetDescriptionCount(int descriptionShowCount)
        {
            m_descriptionShowCount = descriptionShowCount;
        }

        public void SetAffinity(int affinity)
        {
            m_affinity = affinity;
        }

        public void SetCurrency(CurrencyNames currencyName, int price)
        {
            m_customCurrency = currencyName;
            m_customPrice = price;
        }

        public void RefreshMyCurrency()
        {
            if (MyCurrency != null)
            {
                MyCurrency.RefreshCurrencyIcon();
                MyCurrency.RefreshText();
            }
        }

        private void LoadWeaponData()
        {
            // Keeps a clone of the current weapon's data in m_weaponData.
            m_weaponData = Data.JsonDataManager.FindWeaponDataClone(WeaponName);
        }

        private void RefreshCandidates()
        {
            // Slot i shows Candidates[i] and slots past the candidate count are hidden.
            // m_candidateMaxCount counts the shown slots and is the upper bound for MoveRight.
            m_candidateMaxCount = 0;

            for (int i = 0; i < WeaponEnhanceCandidates.Count; i++)
            {
                if (WeaponEnhanceCandidates[i] != null)
                {
                    if (Candidates.Length <= i)
                    {
                        WeaponEnhanceCandidates[i].SetActive(false);
                    }
                    else
                    {
                        WeaponEnhanceCandidates[i].SetActive(true);
                        WeaponEnhanceCandidates[i].LoadFirstEnhanceData(Candidates[i]);
                        WeaponEnhanceCandidates[i].SetDescShowCount(m_descriptionShowCount);
                        WeaponEnhanceCandidates[i].SetCurrencyPrice(m_customCurrency, m_customPrice);
                        WeaponEnhanceCandidates[i].Initialize();

                        // Lock state is applied after Initialize and is set again from m_affinity
                        // on every refresh.
                        if (CheckLockCandidate(i))
                        {
                            WeaponEnhanceCandidates[i].Lock();
                        }
                        else
                        {
                            WeaponEnhanceCandidates[i].Unlock();
                        }

                        m_candidateMaxCount += 1;
                    }
                }
            }
        }

        private bool CheckLockCandidate(int cardIndex)
        {
            // An affinity of 0 turns locking off. Otherwise cards at index affinity and above are
            // locked: with affinity 2 and four candidates, cards 0 and 1 stay open while 2 and 3
            // are locked.
            if (m_affinity == 0)
            {
                return false;
            }

            return cardIndex >= m_affinity;
        }

        protected override void MoveLeft()
        {
            int newIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;
            }
        }

        protected override void MoveRight()
        {
            // The upper bound is the last shown card, and the outer Max keeps the index at 0 when
            // no card is shown.
            int newIndex = Mathf.Max(0, Mathf.Min(m_candidateMaxCount - 1, m_selectedIndex + 1));
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;
            }
        }

        protected override void OnMove()
        {
            // After this call m_selectedIndex must be below WeaponEnhanceCandidates.Count, because
            // it indexes the list directly. A locked selected card leaves the highlights
            // unchanged.
            base.OnMove();

            // 선택한 에너시스 표시, 다른 에너시스는 선택 해제
            if (WeaponEnhanceCandidates[m_selectedIndex].IsLocked)
            {
                return;
            }

            for (int i = 0; i < WeaponEnhanceCandidates.Count; i++)
            {
                if (WeaponEnhanceCandidates[i].ActiveSelf)
                {
                    if (m_selectedIndex == i)
                    {
                        WeaponEnhanceCandidates[i].Select();
                    }
                    else
                    {
                        WeaponEnhanceCandidates[i].Deselect();
                    }
                }
            }
        }

        protected override void Decide()
        {
            for (int i = 0; i < WeaponEnhanceCandidates.Count; i++)
            {
                if (i == m_selectedIndex)
                {
                    if (WeaponEnhanceCandidates[i].TryDecision())
                    {
                        WeaponEnhanceCandidates[i].Decision();
                        OnSucessed();

                        // Setting m_isDecided stops LateUpdate from reading input while the dialog
                        // closes, so no further choice is handled.
                        m_isDecided = true;
                        Close(1f);
                    }
                    else
                    {
                        // On failure the dialog stays open and input continues to be read.
                        OnFailed();
                    }
                    break;
                }
            }
        }
    }
}
