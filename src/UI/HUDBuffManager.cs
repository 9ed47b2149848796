/*
 * Shows buff slots on the HUD. Each HUDBuffItem builds a sprite name from a fixed prefix plus the
 * lowercased enum name, loads it through ResourceManager and switches its images, with None or
 * level 0 hiding that part. HUDBuffManager collects the child items once in OnInit and clears
 * every item whose Index is above 3. It turns the toggle's value into Show or Hide animator
 * states, and ShowAllBuffItems and HideAllBuffItems switch the overlay and those higher-index
 * items together.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace ObmeRix.UI
{
    public class HUDBuffItem : XBehaviour
    {
        public int Index;

        [Header("#Buff")]
        public Image BuffIconImage;

        public _2dxFX_GrayScale ImageGrayScale;

        [Header("#Cover")]
        public Image CoverIconImage;

        [Header("#Core")]
        public Image CoreSymbolIconImage;

        [Header("#Level")]
        public TextMeshProUGUI LevelText;

        /// <summary>
        /// All three sprite setters share this builder, and each clears it first so a previous name
        /// never leaks into the next lookup.
        /// </summary>
        private StringBuilder sb = new StringBuilder();

        // 접두어 "buff_icon_"을 붙여 할당
        public void SetBuffIconSprite(BuffNames buffName)
        {
            if (buffName == BuffNames.None)
            {
                BuffIconImage.enabled = false;
                return;
            }

            // The key is the prefix plus the member's lowercased name, so a member named Poison
            // would load buff_icon_poison; the sprite is assigned before the image is enabled.
            sb.Clear();
            sb.Append("buff_icon_");
            sb.Append(buffName.ToString().ToLower());
            BuffIconImage.sprite = ResourceManager.LoadSprite(sb.ToString());
            BuffIconImage.enabled = true;
        }

        public void SetBuffCoverSprite(Grades coreGrade)
        {
            if (coreGrade == Grades.None)
            {
                CoverIconImage.enabled = false;
                return;
            }

            sb.Clear();
            sb.Append("buff_cover_");
            sb.Append(coreGrade.ToString().ToLower());
            CoverIconImage.sprite = ResourceManager.LoadSprite(sb.ToString());
            CoverIconImage.enabled = true;
        }

        public void SetBuffCoreSymbolSprite(CoreNames coreName)
        {
            // None is handled as a discarded core: the symbol is hidden and the grayscale
            // component is switched on. Unlike the other setters, this branch does not hide the
            // buff icon itself.
            if (coreName == CoreNames.None)
            {
                // 폐기된 아이템을 장착했을 때 처리
                CoreSymbolIconImage.enabled = false;

                ImageGrayScale.enabled = true;
                // 쉐이더가 업데이트 중이 아닌 경우, 셰이더를 갱신
                ImageGrayScale.ActiveUpdate = true;
                return;
            }

            sb.Clear();
            sb.Append("buff_symbol_");
            sb.Append(coreName.ToString().ToLower());
            CoreSymbolIconImage.sprite = ResourceManager.LoadSprite(sb.ToString());

            ImageGrayScale.ActiveUpdate = false;              // 쉐이더 업데이트 끄기
            // 쉐이더 갱신(버그때문에)
            ImageGrayScale.enabled = false;                   // _2dxFX: enabled 시에는 파이프라인 전체가 갱신되지 않아서 True로 하고 material을 초기화 하는 방법을 사용함
            // This clears the buff icon's material, not the symbol's, and it happens on every
            // non-None core.
            BuffIconImage.material = null;

            CoreSymbolIconImage.enabled = true;
        }

        // 0은 빈문자열로 할당
        public void SetLevel(int level)
        {
            // Zero blanks the text; any other value, including a negative one, shows as Lv
            // followed by the number, so 12 becomes Lv12.
            if (level == 0)
            {
                LevelText.text = "";
                return;
            }

            LevelText.text = string.Format("Lv{0}", level);
        }

        // 활성화
        public void Activate()
        {
            // Only the icon and cover images are re-enabled; their sprites, the core symbol and
            // the level text stay as they were last set.
            BuffIconImage.enabled = true;
            CoverIconImage.enabled = true;
        }

        // 비활성화
        public void Deactivate()
        {
            // Deactivation goes through the setters with their empty values, so a deactivated item
            // also ends with the grayscale component enabled and empty level text.
            SetBuffIconSprite(BuffNames.None);
            SetBuffCoverSprite(Grades.None);
            SetBuffCoreSymbolSprite(CoreNames.None);
            SetLevel(0);
        }
    }

    public class HUDBuffManager : XBehaviour
    {
        protected List<HUDBuffItem> m_buffItems;

        #region Fields
        // 버프 리스트를 숨기고 보여줄 때 사용될 애니메이터
        [SerializeField]
        protected Animator m_animator;

        // 버프 리스트가 나올 때 중앙을 가릴 장식 이미지
        [SerializeField]
        protected Image m_overlay;

        // 토글 버튼 (enabled 는 항상 false, 클릭만 감지하고 원상복귀)
        [SerializeField]
        protected Toggle m_showToggle;
        #endregion

        protected bool isShow;

        protected override void OnInit()
        {
            base.OnInit();

            isShow = false;

            // 하이라키내 모든 활성 BuffItem 리스트 구성
            m_buffItems = new List<HUDBuffItem>();
            HUDBuffItem[] buffItems = GetComponentsInChildren<HUDBuffItem>();
            for (int i = 0; i < buffItems.Length; i++)
            {
                m_buffItems.Add(buffItems[i]);
                // Visibility is decided by the Index field, not by position in the hierarchy;
                // items with Index above 3 start cleared.
                if (buffItems[i].Index > 3)
                {
                    buffItems[i].Deactivate();
                }
            }
            // When none is assigned in the inspector, this falls back to an Animator on the same
            // object.
            if (m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }
            if (m_showToggle != null)
            {
                m_showToggle.onValueChanged.AddListener(OnValueChanged);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected void OnValueChanged(bool value)
        {
            // 애니메이션 클립에 SetActive Key 설정해 놓음
            if (value == true)
            {
                // The Animator must contain states named Show and Hide.
                m_animator.Play("Show");
            }
            else
            {
                m_animator.Play("Hide");
            }
        }

        private void ShowAllBuffItems()
        {
            m_overlay.enabled = true;
            for (int i = 0; i < m_buffItems.Count; i++)
            {
                // Items with Index 3 or below are skipped, the same cutoff used in OnInit.
                if (m_buffItems[i].Index <= 3)
                {
                    continue;
                }
                m_buffItems[i].Activate();
            }
        }

        private void HideAllBuffItems()
        {
            // Hiding calls Deactivate, which also wipes each item's sprites and level, so those
            // must be set again before the items are shown.
            m_overlay.enabled = false;
            for (int i = 0; i < m_buffItems.Count; i++)
            {
                if (m_buffItems[i].Index <= 3)
                {
                    continue;
                }
                m_buffItems[i].Deactivate();
            }
        }
    }
}
