/*
 * Keeps the selection and decision state of a list of UIToggle entries. Select turns on the toggle
 * at one index and turns every other toggle off through ChangeValue. The Move methods compute a
 * new index, call Select, then block further moves for 0.2 s of real time. Decide runs the
 * callback stored at the same index in m_dicideCallback and marks the toggles; IsDecide then stops
 * further decisions until Cancel or a re-enable clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace ObmeRix.UI
{
    [System.Serializable]
    public class UIToggleGroupDicideCallback : UnityEvent
    {
    }

    // Toggle 훈련용 GameObject 대신 사용가능함
    public class UIToggleGroup : XBehaviour
    {
        /// <summary>
        /// The wait uses WaitForSecondsRealtime, so the move block still ends while Time.timeScale
        /// is 0.
        /// </summary>
        private const float INPUT_WAIT_TIME = 0.2f;

        #region Definition
        // 기본 컴포넌트: 토글 그룹
        [SerializeField]
        protected ToggleGroup m_toggleGroup;

        // 현재 선택된 토글 인덱스
        public int SelectedIndex;

        // 토글 결정 여부
        public bool IsDecide;

        // 순환 여부
        public bool IsCirculate;
        #endregion
        
        // 블록 인풋 여부
        private bool m_blockInput;

        #region Field
        // 리스트 토글
        [SerializeField]
        protected List<UIToggle> m_toggles = new List<UIToggle>();

        [Space]
        [SerializeField]
        protected UIToggleGroupDicideCallback[] m_dicideCallback;
        #endregion

        protected override void OnInit()
        {
            base.OnInit();

            if (m_toggleGroup == null)
            {
                m_toggleGroup = GetComponent<ToggleGroup>();
            }
            // The list is filled from the children only when the inspector left it empty, so an
            // assigned list keeps its own order.
            if (m_toggles == null || m_toggles.Count == 0)
            {
                UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
                if (toggles != null)
                {
                    for (int i = 0; i < toggles.Length; i++)
                    {
                        m_toggles.Add(toggles[i]);
                    }
                }
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The starting selection is applied only when the ToggleGroup allows switching off.
            if (m_toggleGroup.allowSwitchOff)
            {
                Select(SelectedIndex);
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            // Re-enabling clears a previous decision and any move block left set.
            IsDecide = false;
            m_blockInput = false;
        }

        // 인덱스 번호 선택
        public void Select(int index)
        {
            SelectedIndex = index;

            for (int intLoop = 0; intLoop < m_toggles.Count; intLoop++)
            {
                // An index outside the list turns every toggle off, while SelectedIndex still
                // stores that index.
                m_toggles[intLoop].ChangeValue(SelectedIndex == intLoop);
            }
        }

        public bool TryDecide(int index)
        {
            // A decision needs a valid toggle index, no earlier decision, and a non-null callback
            // at the same index in m_dicideCallback; the toggles and callbacks are matched by
            // position.
            if (index < 0 || m_toggles.Count <= index)
            {
                return false;
            }
            if (IsDecide == true)
            {
                return false;
            }
            if (m_dicideCallback == null)
            {
                return false;
            }
            if (m_dicideCallback.Length <= index)
            {
                return false;
            }
            if (m_dicideCallback[index] == null)
            {
                return false;
            }
            return true;
        }

        // 선택된 것을 결정
        public void Decide()
        {
            Decide(SelectedIndex);
        }

        // 선택된 것을 결정
        public void Decide(int index)
        {
            if (TryDecide(index) == false)
            {
                return;
            }

            // The callback runs before the toggles' decided markers change.
            m_dicideCallback[index].Invoke();
            for (int intLoop = 0; intLoop < m_toggles.Count; intLoop++)
            {
                if (intLoop == index)
                {
                    m_toggles[intLoop].Decide();
                }
                else
                {
                    m_toggles[intLoop].Cancel();
                }
            }

            // Toggles with UseForceDecide leave IsDecide false, so they can be decided again
            // without calling Cancel.
            if (m_toggles[index].UseForceDecide == false)
            {
                IsDecide = true;
            }
        }

        // 선택 취소
        public void Cancel()
        {
            IsDecide = false;
        }

        /// <summary>
        /// This skips the m_blockInput check the other moves make, and it neither clamps nor wraps
        /// the index.
        /// </summary>
        public void Move(int changedIndex)
        {
            OnMove(changedIndex);
        }

        public void MoveUp()
        {
            if (m_blockInput)
            {
                return;
            }

            // With IsCirculate, moving up from 0 wraps to the last index, which is 4 for five
            // toggles; otherwise the index stays at 0 and OnMove does nothing.
            int changedIndex = SelectedIndex - 1;
            if (changedIndex < 0)
            {
                if (IsCirculate)
                {
                    changedIndex = m_toggles.Count - 1;
                }
                else
                {
                    changedIndex = 0;
                }
            }
            OnMove(changedIndex);
        }

        public void MoveDown()
        {
            if (m_blockInput)
            {
                return;
            }

            int changedIndex = SelectedIndex + 1;
            // This mirrors MoveUp: past the last index it wraps to 0 or stays at the end.
            if (changedIndex > (m_toggles.Count - 1))
            {
                if (IsCirculate)
                {
                    changedIndex = 0;
                }
                else
                {
                    changedIndex = m_toggles.Count - 1;
                }
            }
            OnMove(changedIndex);
        }

        public void MoveHorizontal(bool isPlus)
        {
            if (m_blockInput)
            {
                return;
            }

            int changedIndex = this.SelectedIndex;

            if (isPlus)
            {
                // Horizontal moves step by one and never wrap, whatever IsCirculate says.
                changedIndex = Mathf.Clamp(this.SelectedIndex + 1, 0, m_toggles.Count - 1);
            }
            else
            {
                changedIndex = Mathf.Clamp(this.SelectedIndex - 1, 0, m_toggles.Count - 1);
            }
            OnMove(changedIndex);
        }

        public void MoveVertical(bool isPlus)
        {
            if (m_blockInput)
            {
                return;
            }

            int changedIndex = this.SelectedIndex;
            if (isPlus)
            {
                // Vertical moves step by two, clamped to the list: with five toggles, index 3
                // moves down to 4 and index 1 moves up to 0.
                changedIndex = Mathf.Clamp(this.SelectedIndex + 2, 0, m_toggles.Count - 1);
            }
            else
            {
                changedIndex = Mathf.Clamp(this.SelectedIndex - 2, 0, m_toggles.Count - 1);
            }
            OnMove(changedIndex);
        }

        private void OnMove(int changedIndex)
        {
            // An unchanged index, such as a clamped move at an edge, neither reselects nor starts
            // the input block.
            if (changedIndex != this.SelectedIndex)
            {
                Select(changedIndex);

                if (Mathf.Approximately(INPUT_WAIT_TIME, 0) == false)
                {
                    StartCoroutine(ProcessWaitInput());
                }
            }
        }

        private System.Collections.IEnumerator ProcessWaitInput()
        {
            m_blockInput = true;

            yield return new WaitForSecondsRealtime(INPUT_WAIT_TIME);

            m_blockInput = false;
        }

        // 토글 개수 가져오기
        public int GetToggleCount()
        {
            return m_toggles.Count;
        }
    }
}
