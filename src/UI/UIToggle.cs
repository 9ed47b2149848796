/*
 * Shows one selectable entry's state on top of a Unity Toggle. ChangeValue drives the focus
 * marker, the text color and isOn, while Decide and Cancel show or hide a separate chosen marker.
 * Punch scale and the move sound play only when the toggle actually switches on. UIToggleGroup
 * calls ChangeValue on each entry when the selection changes, and Decide or Cancel when a choice
 * is made.
 */
using ObmeRix.Audio;
using UnityEngine;
using UnityEngine.UI;


namespace ObmeRix.UI
{
    // 토글 정보 스크립트(토글 기본 컴포넌트(Toggle) 사용)
    public class UIToggle : XBehaviour
    {
        // 인덱스
        [SerializeField]
        protected int m_index;

        // 강제 결정 사용 여부
        [SerializeField]
        protected bool m_useForceDecide;

        // 펀치 스케일 트윈 사용 여부
        [SerializeField]
        protected bool m_usePunchScale;

        // 토글 그룹
        [SerializeField]
        protected UIToggleGroup m_toggleGroup;

        // 기본 컴포넌트: 토글
        [SerializeField]
        protected Toggle m_toggle;

        // 포커스 표시(nullable)
        [SerializeField]
        protected UCBaseImage m_focus;

        // 선택 표시(nullable)
        [SerializeField]
        protected UCBaseImage m_decided;

        // 버튼 텍스트
        [SerializeField]
        protected UCBaseText m_toggleText;

        // 이동 사운드
        public AudioClip MoveSFXClip;


        // 인덱스
        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }

        // 강제 결정 사용 여부
        public bool UseForceDecide
        {
            get
            {
                return m_useForceDecide;
            }
        }

        public bool IsSelect
        {
            get
            {
                // This reads the Toggle directly, so m_toggle must be set, either in the inspector
                // or by OnInit.
                return m_toggle.isOn;
            }
        }

        protected override void OnInit()
        {
            base.OnInit();

            if (m_toggleGroup == null)
            {
                // The group is only looked up when it was not assigned in the inspector.
                m_toggleGroup = this.FindFirstParentCompnent<UIToggleGroup>();
            }
            if (m_toggle == null)
            {
                m_toggle = GetComponent<Toggle>();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            
            if (m_toggle != null)
            {
                // Brings the text color in line with the Toggle's starting isOn before any
                // ChangeValue call.
                RefreshSelectColor(m_toggle.isOn);
            }
        }

        // 선택시 호출되는 펑션
        public void Decide()
        {
            if (m_decided != null)
            {
                m_decided.SetActive(true);
            }
        }

        // 선택 취소시 호출되는 펑션
        public void Cancel()
        {
            if (m_decided != null)
            {
                m_decided.SetActive(false);
            }
        }

        // 포커스 갱신
        public void ChangeValue(bool enabled)
        {
            // Toggle - focus 
            SetFocus(enabled);

            // Focus and text color are refreshed on every call, even when the value is unchanged.
            RefreshSelectColor(enabled);

            // Only a real change writes isOn, and only a change to on plays the punch and the
            // sound, so reselecting the current entry gives no feedback.
            if (m_toggle.isOn != enabled)
            {
                m_toggle.isOn = enabled;
                if (enabled == true)
                {
                    PunchScale();
                    SpawnMoveSFX();
                }
            }
        }


        // 포커스 표시
        private void SetFocus(bool value)
        {
            if (m_focus != null)
            {
                m_focus.SetActive(value);
            }
        }

        // 펀치 스케일
        private void PunchScale()
        {
            if (transform == null)
            {
                return;
            }
            // Both guards must pass before the tween helper runs; with m_usePunchScale off, no
            // scale animation plays.
            if (m_usePunchScale == false)
            {
                return;
            }
            this.PunchScale1Rewind();
        }

        // 이동 사운드 생성
        private void SpawnMoveSFX()
        {
            if (MoveSFXClip != null)
            {
                AudioManager.PlaySFXOneShot(MoveSFXClip);
            }
        }

        private void RefreshSelectColor(bool value)
        {
            if (m_toggleText != null)
            {
                if (value)
                {
                    // Selected and Enabled are the only text states this class ever sets.
                    m_toggleText.RefreshSelectColor(TextStates.Selected);
                }
                else
                {
                    m_toggleText.RefreshSelectColor(TextStates.Enabled);
                }
            }
        }
    }
}
