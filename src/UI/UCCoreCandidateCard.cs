/*
 * Card that offers one core as a pick. Setup loads the core's data, rolls a grade once with
 * GachaCoreGrade, and paints the texts, grade colors and two core-item slots. Slot 0 previews the
 * offered core at its next level, and slot 1 shows an owned core that uses the same attack method.
 * Select and Deselect play animator triggers, toggle the selected outline and redraw the slots and
 * value text. Decision writes the core and its rolled grade into GameApp.data.core.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace ObmeRix.UI {

    public class UCCoreCandidateCard : XBehaviour {

        public CoreNames CoreName;

        public CanvasGroup CanvasGroup;
        public Animator UIAnimator;

        protected Data.CoreData DataCore;
        protected Data.BuffData DataBuff;
        protected Data.PassiveData DataPassive;

        public UCCoreItem[] CoreItems;

        public Image[] Inlines;
        public Image SelectedBackgroundImage;
        public Image BackgroundImage;
        public Image NameBackgroundImage;

        public UCGradeText CoreGradeText;
        public UCCoreText CoreNameText;
        public UCCoreText CoreSubtitleText;
        public UCCoreText CoreDescText;
        public UCCoreText CoreValueText;

        private Grades m_selectedGrade;
        private CoreTypes m_selectedCoreType;
        private CoreAttackMethods m_selectedCoreAttackMethod;
        private bool m_isSelected;
        private int m_currentCoreLevel;


        public bool IsActived {
            get {
                if (this.CanvasGroup == null) {
                    return false;
                }
                // This is true only when alpha is 1, which Setup sets when data is found; Setup
                // sets alpha to 0 when no data is found, and an unassigned CanvasGroup counts as
                // inactive.
                return Mathf.Approximately(1f, this.CanvasGroup.alpha);
            }
        }


        public void Setup(int coreTID) {
            Setup(BitConvert.IntToEnum32<CoreNames>(coreTID));
        }

        public void Setup(CoreNames coreName) {
            CoreName = coreName;

            DataCore = Data.JsonDataManager.FindCoreDataClone(CoreName);

            if (DataCore == null) {
                // The card is hidden and Setup stops here, so the grade, texts and slots from any
                // earlier Setup are left as they were.
                CanvasGroup.alpha = 0f;

                Log.Error("UCCoreCandidateCard`s Data is not loaded. CoreName:{0}", LogString.ToLogString(CoreName));
                return;
            }

            CanvasGroup.alpha = 1f;

            m_selectedCoreType = DataCore.Type;
            m_selectedCoreAttackMethod = DataCore.CoreAttackMethod;
            // The grade is rolled once here and reused by every later refresh. Selecting and
            // deselecting never re-roll it; only a new Setup does.
            m_selectedGrade = GachaCoreGrade(DataCore.Name, DataCore.Type);

            RefreshCoreName();
            RefreshCoreDesc();
            RefreshCoreSubtitle();
            RefreshCoreGrade();
            // RefreshLevelText runs after RefreshCurrentInfo because it reads
            // CoreItems[1].CoreName, which RefreshCurrentInfo has just refreshed.
            RefreshCurrentInfo();
            RefreshLevelText();
            RefreshValueText();
        }

        private Grades GachaCoreGrade(CoreNames coreName, CoreTypes coreType) {
            Data.CoreData data = Data.JsonDataManager.FindCoreDataClone(coreName);
            // A CustomGrade other than None takes priority over the roll. Setup calls this method
            // only after the same lookup has returned non-null data.
            if (data.CustomGrade != Grades.None) {
                return data.CustomGrade;
            }

            // The grade the player already owns for this core, or Normal as an int when the core
            // is not owned, is passed to the roll as its minimum.
            var minGrade = GetMinGrade(coreName);
            var epicGradeAddRate = CalculateEpicGradeAddRate(coreType);

            // A zero bonus uses the two-argument overload; any other value, including a negative
            // stat, is passed on as the extra epic rate.
            if (Mathf.Approximately(0f, epicGradeAddRate)) {
                return GachaEx.GachaGrade(GachaNames.Core, minGrade);
            } else {
                return GachaEx.GachaGrade(GachaNames.Core, minGrade, epicGradeAddRate);
            }
        }

        private int GetMinGrade(CoreNames coreName) {
            if (GameApp.data != null) {
                if (GameApp.data.core.ContainsKey(coreName)) {
                    var xcore = GameApp.data.core.Find(coreName);
                    if (xcore != null) {
                        return xcore.Grade;
                    }
                }
            }
            return BitConvert.Enum32ToInt<Grades>(Grades.Normal);
        }

        private float CalculateEpicGradeAddRate(CoreTypes coreType) {
            if (CharacterManager.playerCharacter != null) {
                // Only Electric, Ignition and Frozen map to a drop-rate stat. Other types such as
                // Toughness, a missing stat or no player character give 0.
                switch (coreType) {
                    case CoreTypes.Electric:
                        if (CharacterManager.playerCharacter.statSystem
                            .ContainsKey(StatNames.ElectricCoreDropRate)) {
                            return CharacterManager.playerCharacter.statSystem
                                .Find(StatNames.ElectricCoreDropRate).Value;
                        }
                        break;
                    case CoreTypes.Ignition:
                        if (CharacterManager.playerCharacter.statSystem
                            .ContainsKey(StatNames.IgnitionCoreDropRate)) {
                            return CharacterManager.playerCharacter.statSystem
                                .Find(StatNames.IgnitionCoreDropRate).Value;
                        }
                        break;
                    case CoreTypes.Frozen:
                        if (CharacterManager.playerCharacter.statSystem
                            .ContainsKey(StatNames.FrozenCoreDropRate)) {
                            return CharacterManager.playerCharacter.statSystem
                                .Find(StatNames.FrozenCoreDropRate).Value;
                        }
                        break;
                }
            }
            return 0f;
        }

        private void RefreshCoreName() {
            if (this.CoreNameText != null) {
                this.CoreNameText.CoreName = this.DataCore.Name;
                this.CoreNameText.SetColor(m_selectedGrade.ToColor());
                this.CoreNameText.Refresh();
            }
        }

        private void RefreshCoreSubtitle() {
            if (this.CoreSubtitleText != null) {
                this.CoreSubtitleText.CoreAttackMethod = this.DataCore.CoreAttackMethod;
                this.CoreSubtitleText.Refresh();
            }
        }

        private void RefreshCoreDesc() {
            if (this.CoreDescText != null) {
                this.CoreDescText.CoreName = DataCore.Name;
                this.CoreDescText.Refresh();
            }
        }

        private void RefreshCoreGrade() {
            if (this.CoreGradeText != null) {
                this.CoreGradeText.Setup(m_selectedGrade);
            }

            if (this.BackgroundImage != null) {
                this.BackgroundImage.SetGradeBackground(m_selectedGrade);
            }

            if (this.SelectedBackgroundImage != null) {
                this.SelectedBackgroundImage.SetGradeOutline(m_selectedGrade);
                // The outline is painted in the new grade's style but stays hidden until Select
                // shows it.
                this.SelectedBackgroundImage.gameObject.SetActive(false);
            }

            if (this.NameBackgroundImage != null) {
                this.NameBackgroundImage.color = m_selectedGrade.ToColor(0.3f);
            }

            if (Inlines != null) {
                for (int i = 0; i < Inlines.Length; i++) {
                    // Inlines are not null-checked one by one, so every element of the array must
                    // be assigned.
                    this.Inlines[i].SetGradeInline(m_selectedGrade);
                }
            }
        }

        private void RefreshLevelText() {
            if (CoreName == CoreNames.None) {
                return;
            }

            if (GameApp.data == null) {
                return;
            }

            var isData = GameApp.data.core.ContainsKey(CoreName);
            var weaponName = GameApp.data.weapon.CurrentWeaponName;

            // When the card is selected, slot 0 always uses the rolled grade. Its level is 1 for a
            // core not yet owned, or the owned level plus 1 otherwise, so an owned level 3 shows
            // as level 4.
            if (m_isSelected) {
                if (isData) {
                    var nextCoreLevel = GameApp.data.core.Find(CoreName).Level + 1;
                    CoreItems[0].Setup(0, weaponName, CoreName, m_selectedGrade, nextCoreLevel);
                } else {
                    CoreItems[0].Setup(0, weaponName, CoreName, m_selectedGrade, 1);
                }

                CoreItems[0].Select();

                // While selected, slot 1 is shown whenever it holds a core other than None.
                if (CoreItems[1].CoreName != CoreNames.None) {
                    CoreItems[1].SetActive(true);
                }
            } else {
                // When not selected, an owned core is previewed at its owned grade rather than the
                // rolled one, still at the next level.
                if (isData) {
                    var coreData = GameApp.data.core.Find(CoreName);
                    if (coreData != null) {
                        var grade = BitConvert.IntToEnum32<Grades>(coreData.Grade);
                        var nextCoreLevel = coreData.Level + 1;
                        CoreItems[0].Setup(0, weaponName, CoreName, grade, nextCoreLevel);
                    }
                } else {
                    CoreItems[0].Setup(0, weaponName, CoreName, m_selectedGrade, 1);
                }

                CoreItems[0].Deselect();

                if (CoreItems[1].CoreName != CoreNames.None) {
                    // While not selected, slot 1 stays visible only if the offered core is already
                    // owned.
                    CoreItems[1].SetActive(isData);
                }
            }
        }

        private void RefreshValueText() {
            if (this.CoreValueText != null) {
                var isData = false;
                if (GameApp.data != null) {
                    isData = GameApp.data.core.ContainsKey(this.CoreName);
                }

                // Selected is true only for a selected card whose core is already owned; the name
                // and grade are filled the same way in both branches.
                if (isData && m_isSelected) {
                    this.CoreValueText.Selected = true;
                    this.CoreValueText.CoreName = this.CoreName;
                    this.CoreValueText.Grade = m_selectedGrade;
                    this.CoreValueText.Refresh();
                } else {
                    this.CoreValueText.Selected = false;
                    this.CoreValueText.CoreName = this.CoreName;
                    this.CoreValueText.Grade = m_selectedGrade;
                    this.CoreValueText.Refresh();
                }
            }
        }

        private void RefreshCurrentInfo() {
            if (CoreItems != null) {
                if (CoreItems.Length > 1) {
                    // With no GameApp.data, slot 1 and m_currentCoreLevel are left unchanged.
                    if (GameApp.data != null) {
                        // This looks up the owned core for the same attack method. A different
                        // core is shown in slot 1 for comparison; the same core, or none at all,
                        // hides and resets slot 1.
                        Data.XCore xcore = GameApp.data.core.Find(m_selectedCoreAttackMethod);

                        if (xcore != null && xcore.Name != this.CoreName) {
                            this.CoreItems[1].SetActive(true);
                            this.CoreItems[1].Select();
                            this.CoreItems[1].Setup(1, xcore.Name);
                            m_currentCoreLevel = xcore.Level;

                        } else {
                            this.CoreItems[1].SetActive(false);
                            this.CoreItems[1].Deselect();
                            this.CoreItems[1].Initialze();
                            m_currentCoreLevel = 0;
                        }
                    }
                }
            }
        }

        public void Select() {
            // The animator trigger and outline change only when the state actually changes, but
            // the three refreshes run on every call.
            if (!m_isSelected) {
                this.UIAnimator.UpdateAnimatorTriggerIfExists("Select");
                this.SelectedBackgroundImage.gameObject.SetActive(true);
            }

            m_isSelected = true;

            RefreshCurrentInfo();
            RefreshLevelText();
            RefreshValueText();
        }

        public void Deselect() {
            if (m_isSelected) {
                this.UIAnimator.UpdateAnimatorTriggerIfExists("Deselect");
                this.SelectedBackgroundImage.gameObject.SetActive(false);
            }

            m_isSelected = false;

            RefreshCurrentInfo();
            RefreshLevelText();
            RefreshValueText();
        }

        public void Decision() {
            // The Decision trigger plays even when no data is loaded and nothing is saved.
            this.UIAnimator.UpdateAnimatorTriggerIfExists("Decision");

            if (DataCore == null) {
                Log.Error("UCCoreCandidateCard`s Data is not loaded.");
                return;
            }

            switch (DataCore.Type) {
                case CoreTypes.Electric:
                case CoreTypes.Ignition:
                case CoreTypes.Frozen: {
                    // A new elemental core is added at the rolled grade. An owned one is
                    // overwritten with the rolled grade and with the level held by slot 0, which
                    // RefreshLevelText set up as the owned level plus 1.
                    if (!GameApp.data.core.ContainsKey(CoreName)) {
                        GameApp.data.core.Add(CoreName, m_selectedGrade);
                    } else {
                        var coreName = BitConvert.Enum32ToInt<CoreNames>(CoreName);
                        var grade = BitConvert.Enum32ToInt<Grades>(m_selectedGrade);
                        int level = this.CoreItems[0].Level;
                        GameApp.data.core.Set(coreName, grade, level);
                    }
                    break;
                }
                case CoreTypes.Toughness: {
                    // Toughness cores always go through Add, whether owned or not; any other type
                    // writes nothing.
                    GameApp.data.core.Add(CoreName, m_selectedGrade);
                    break;
                }
            }
        }

    }

}
