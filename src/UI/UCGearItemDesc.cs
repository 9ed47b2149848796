/*
 * Fills a gear detail panel from a gear name and level, using one of two widget sets: a normal
 * panel coloured by grade, or a separate panel used only for the Risk grade. The one-argument
 * Setup looks up the player's owned gear to get its level and passes it to the two-argument Setup.
 * That Setup reads the gear's static data, switches which panel is visible, and pushes level,
 * grade, name, description and story into that panel's text widgets.
 */
namespace ObmeRix.UI {
    using ObmeRix.Data;
    using ObmeRix.Data.Game;
    using UnityEngine;
    using UnityEngine.UI;

    public class UCGearItemDesc : XBehaviour {
        #region Member
        public Animator             Animator;                   // 장비 정보 변경 애니메이션
        public Transform            Rect;                       // 정상 장비 정보
        public Image                Background;                 // 배경
        public Image                NameBackground;             // 장비 이름 배경
        public Image[]              Inlines;                    // 굵기
        public UCBaseText           LevelText;                  // 장비 레벨 텍스트
        public UCGradeText          GradeText;                  // 장비 등급 텍스트
        public UCGearText           NameText;                   // 장비 이름
        public UCGearText           DescText;                   // 장비 설명
        public UCGearText           StoryText;

        public Transform            RiskRect;                   // 리스크 장비 정보
        public UCBaseText           RiskLevelText;              // 장비 레벨 텍스트
        public UCGradeText          RiskGradeText;              // 장비 등급 텍스트
        public UCGearText           RiskNameText;               // 장비 이름
        public UCGearText           RiskDescText;               // 장비 설명
        public UCGearText           RiskDesc2Text;              // 장비 설명
        public UCGearText           RiskStoryText;
        #endregion Member

        public void Setup(GearNames gearName) {
            XGear xGear = GameApp.data.gear.Find(gearName);
            // If the gear is not in the player's data, the panel is left untouched and keeps
            // whatever it showed before.
            if (xGear != null) {
                Setup(gearName, xGear.Level);
            }
        }

        public void Setup(GearNames gearName, int level) {
            GearData gearData = JsonDataManager.FindGearDataClone(gearName);
            // An unknown gear name leaves both panels and all their texts as they were.
            if (gearData != null) {
                Grades grade = gearData.Grade;
                // The two conditions are opposite, so exactly one of the two panels is active
                // after this pair of calls.
                Rect.gameObject.SetActive(grade != Grades.Risk);
                RiskRect.gameObject.SetActive(grade == Grades.Risk);

                // Both branches render the level with this same format string, passing the level
                // as argument {0}; for example, level 3 fills {0} with 3.
                string format = JsonDataManager.FindStringClone("LevelColorFormat");
                if (grade != Grades.Risk) {
                    Background.color = ColorEx.ToColor(grade);
                    NameBackground.color = ColorEx.ToColor(grade, 0.3f);

                    int inlinesLength = Inlines.Length;
                    for (int i = 0; i < inlinesLength; i++) {
                        Inlines[i].SetGradeInline(grade);
                    }

                    LevelText.SetText(string.Format(format, level));
                    GradeText.Setup(grade);

                    NameText.Setup(gearName);
                    // Set before Setup so the flag is already in place when the description is
                    // built.
                    DescText.Selected = true;
                    DescText.Setup(gearName, level);
                    StoryText.Setup(gearName);
                }
                else {
                    RiskLevelText.SetText(string.Format(format, level));
                    RiskGradeText.Setup(grade);

                    RiskNameText.Setup(gearName);
                    RiskDescText.Setup(gearName, level);
                    RiskDesc2Text.Setup(gearName, level);
                    RiskStoryText.Setup(gearName);
                }
            }
        }
    }
}
