/*
 * Lets the player pick one weapon enhance from a row of candidate cards. A caller hands in the
 * enhance list with SetCandidate. Setup then reads the current weapon, fills one card per
 * candidate and hides the rest, refreshes the held-currency display and highlights the first card
 * through OnMove. LateUpdate polls input each frame until m_isDecided is set. The move methods
 * keep m_selectedIndex within the filled cards, and Decide asks the selected card to attempt its
 * purchase, reporting success or failure through the base dialog.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix.UI
{
    public class DialogSelectWeaponEnhance : XDialog
    {
        /// <summary>
        /// Number of description lines each filled card is told to show in InitializeCandidates.
        /// </summary>
        public const int NUMBER_OF_DESCRIPTIONS_DISPLAYED = 5;

        public override DialogNames DialogName => DialogNames.SelectWeaponEnhance;

        public List<UCWeaponEnhanceCandidateCard> WeaponEnhanceCandidates = new List<UCWeaponEnhanceCandidateCard>();

        public WeaponNames WeaponName;

        public EnhanceNames[] Candidates;

        public UCCurrency MyCurrency;

        /// <summary>
        /// 사용 가능한 후보 카드
        /// </summary>
        private int m_candidateMaxCount;

        /// <summary>
        /// 매프레임마다 입력 갱신
        /// </summary>
        protected void LateUpdate()
        {
            // While m_isDecided is set, no input is read this frame.
            if (m_isDecided)
            {
                return;
            }

            UpdateInput();
        }

        /// <summary>
        /// 연출 시작 시
        /// </summary>
        public override void Open()
        {
            base.Open();

            // Both are reset on every open, so a reused dialog reads input again and starts on the
            // leftmost card.
            m_isDecided = false;
            m_selectedIndex = 0;
        }

        /// <summary>
        /// 연출 끝난 시
        /// </summary>
        public override void Close()
        {
            // Sends the same closed event as DialogStartWeaponEnhance, so listeners cannot tell
            // the two dialogs apart by event type.
            GlobalEvent.Send(GlobalEventType.UI_DIALOG_SELECT_WEAPON_ENHANCE_CLOSED);
            base.Close();
        }

        /// <summary>
        /// 생성 및 세팅 시
        /// </summary>
        /// <param name="param">세팅 정보</param>
        public override void Setup(object[] param)
        {
            // Candidates must already be set through SetCandidate before Setup runs, because
            // InitializeCandidates reads Candidates.Length.
            WeaponName = GameApp.data.weapon.CurrentWeaponName;
            InitializeCandidates();
            RefreshMyCurrency();
            // OnMove runs once here so the card at m_selectedIndex is highlighted before any input
            // arrives.
            OnMove();
        }

        /// <summary>
        /// 덱 후보군을 세팅한다.
        /// </summary>
        /// <param name="deckCandidates"></param>
        public void SetCandidate(EnhanceNames[] deckCandidates)
        {
            Candidates = deckCandidates;
        }

        /// <summary>
        /// 소지 중인 재화 정보 갱신
        /// </summary>
        public void RefreshMyCurrency()
        {
            if (MyCurrency != null)
            {
                MyCurrency.RefreshCurrencyIcon();
                MyCurrency.RefreshText();
            }
        }

        private void InitializeCandidates()
        {
            // Walks the card slots in order, pairing slot i with Candidates[i] and hiding slots
            // past the end of Candidates. With four slots and two candidates, slots 0 and 1 are
            // filled, slots 2 and 3 are hidden, and m_candidateMaxCount ends at 2. Null slots are
            // skipped and not counted.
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
                        WeaponEnhanceCandidates[i].SetDescShowCount(NUMBER_OF_DESCRIPTIONS_DISPLAYED);
                        WeaponEnhanceCandidates[i].SetCurrencyPrice();
                        // Initialize is called only after the enhance, description count and price
                        // have been set on the card.
                        WeaponEnhanceCandidates[i].Initialize();
                        m_candidateMaxCount += 1;
                    }
                }
            }
        }

        /// <summary>
        /// 카드 선택 > 좌
        /// </summary>
        protected override void MoveLeft()
        {
            // Clamped at 0, so pressing left on the first card changes nothing and m_isMove stays
            // false.
            int newIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;
            }
        }

        /// <summary>
        /// 카드 선택 > 우
        /// </summary>
        protected override void MoveRight()
        {
            // With no active card the upper limit is -1, so the index is also held at zero or above.
            int newIndex = Mathf.Max(0, Mathf.Min(m_candidateMaxCount - 1, m_selectedIndex + 1));
            // m_isMove is raised only when the index really changed: from index 1 with two active
            // cards the clamp gives 1 again, so nothing moves.
            if (m_selectedIndex != newIndex)
            {
                m_selectedIndex = newIndex;
                m_isMove = true;
            }
        }

        /// <summary>
        /// 카드 선택이 변경 될 때
        /// </summary>
        protected override void OnMove()
        {
            base.OnMove();

            // Guards the indexer below: an index at or past the slot count logs an error and
            // leaves the highlights unchanged.
            if (WeaponEnhanceCandidates.Count <= m_selectedIndex)
            {
                Log.Error("Failed to refresh candidates on move. index is more than candidates count. Candidates`Count:{0} <= Index:{1}",
                    WeaponEnhanceCandidates.Count, m_selectedIndex);
                return;
            }

            // 선택한 에너시스 표시, 다른 에너시스는 선택 해제
            if (WeaponEnhanceCandidates[m_selectedIndex].IsLocked)
            {
                // A locked card at the selected index leaves the previous highlights as they were.
                return;
            }

            for (int i = 0; i < WeaponEnhanceCandidates.Count; i++)
            {
                // Hidden cards are neither selected nor deselected.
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

        /// <summary>
        /// 선택된 강화 구입
        /// </summary>
        protected override void Decide()
        {
            // Only the slot equal to m_selectedIndex is acted on. TryDecision gates Decision, and
            // the loop stops after that slot either way.
            for (int i = 0; i < WeaponEnhanceCandidates.Count; i++)
            {
                if (i == m_selectedIndex)
                {
                    if (WeaponEnhanceCandidates[i].TryDecision())
                    {
                        WeaponEnhanceCandidates[i].Decision();
                        OnSucessed();
                    }
                    else
                    {
                        OnFailed();
                    }
                    break;
                }
            }
        }
    }
}
