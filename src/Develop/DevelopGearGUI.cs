/*
 * Draws a developer window for granting, upgrading and applying gears. When the window is shown,
 * OnSwitch loads the gear data and builds the grade labels; ShowWindow depends on both. Each pass
 * draws three toggles and a grant-all button, then an optional grade filter. After that it shows
 * either one gear with previous/next buttons or the gears of the filtered grade. ShowGear chooses
 * among four actions: apply via a global event, upgrade, show as maxed, or add. Each action can
 * open a gear notice UI when that toggle is on.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.Develop
{
    public class DevelopGearGUI : XDevelopGUI
    {
        /// <summary>
        /// When true, every button action also sends the event that opens the gear notice UI for
        /// that gear.
        /// </summary>
        private bool UseNoticeUI = true;
        /// <summary>
        /// When true, a grade grid is drawn and the list only shows gears whose grade matches it.
        /// </summary>
        private bool UseShowByGrade = true;

        private bool isIndividualShow;
        /// <summary>
        /// Position in gearDatas shown in individual mode; list mode resets it to 0.
        /// </summary>
        private int IndividualIndex;

        private GearData[] gearDatas;

        /// <summary>
        /// Running number drawn beside each gear, reset to 1 at the start of every pass.
        /// </summary>
        private int GearCount;
        /// <summary>
        /// Grade grid position; position p matches gears whose grade integer is p + 1.
        /// </summary>
        private int Grade;
        private string[] GradeStrings;

        protected override DevelopGUINames Name
        {
            get
            {
                return DevelopGUINames.Gear;
            }
        }

        /// <summary>
        /// Loading only happens when the window becomes visible; gearDatas is loaded once, but the
        /// grade labels are rebuilt on every show.
        /// </summary>
        protected override void OnSwitch()
        {

            base.OnSwitch();
            if (isShow)
            {
                LoadGearData();
                SetupGradeString();
            }
        }

        private void LoadGearData()
        {
            if (gearDatas == null)
            {
                gearDatas = JsonDataManager.GetAllGearDataClone();
            }
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);
            ShowOptions();

            if (UseShowByGrade == true)
            {
                Grade = SelectionGrid(Grade, GradeStrings, 7);
            }

            // Resetting the counter here numbers the shown gears 1, 2, 3 and so on on every pass,
            // counting only gears that pass the filter.
            GearCount = 1;
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);
            if (isIndividualShow == true)
            {
                ShowDirectionButtons();

                // Guards an index past the end, for example when gearDatas is empty.
                if (gearDatas.Length > IndividualIndex)
                {
                    ShowGear(gearDatas[IndividualIndex]);
                }
            }
            else
            {
                // Leaving individual mode sends the next individual view back to the first gear.
                IndividualIndex = 0;
                ShowGears();
            }
            GUILayout.EndScrollView();
            OnShowWindow();
        }

        protected void ShowOptions()
        {
            GUILayout.BeginHorizontal("Box");
            Button("기어 안내 UI 사용하기", () =>
            {
                UseNoticeUI = !UseNoticeUI;
            }, true, true);
            if (UseNoticeUI == true)
            {
                TitleLabel("사용", true, true);
            }
            else
            {
                TitleLabel("미사용", Color.grey, true, true);
            }
            Button("등급별 기어 표기", () =>
            {
                UseShowByGrade = !UseShowByGrade;
            }, true, true);
            if (UseShowByGrade == true)
            {
                TitleLabel("사용", true, true);
            }
            else
            {
                TitleLabel("미사용", Color.grey, true, true);
            }
            Button("개별 기어 표기", () =>
            {
                isIndividualShow = !isIndividualShow;
            }, true, true);
            if (isIndividualShow == true)
            {
                TitleLabel("사용", true, true);
            }
            else
            {
                TitleLabel("미사용", Color.grey, true, true);
            }
            GUILayout.EndHorizontal();
            // Grants every gear except Active and Risk ones: a gear the player lacks is added, and
            // one already owned is upgraded by one step.
            Button("기어 모두 획득", () =>
            {
                for (int i = 0; i < gearDatas.Length; i++)
                {
                    if (gearDatas[i].Grade == Grades.Active || gearDatas[i].Grade == Grades.Risk)
                    {
                        continue;
                    }

                    if (GameApp.data.gear.ContainsKey(gearDatas[i].TID) == false)
                    {
                        GameApp.data.gear.Add(gearDatas[i].TID);
                    }
                    else
                    {
                        GameApp.data.gear.Upgrade(gearDatas[i].TID);
                    }
                }
            }, true, true);
        }

        /// <summary>
        /// Risk gears get their description pieces joined into one string, and a null result
        /// becomes an empty string; every other grade uses GetSelectedGearDesc.
        /// </summary>
        protected string GetGearDescString(GearNames gearName, Grades grade)
        {
            var valueArray = GearEx.GetValuesForString(gearName, false);
            string gearDescString = "";
            if (grade == Grades.Risk)
            {
                var descStrs = StringGetter.GetRiskGearDesc(gearName, valueArray);
                if (descStrs != null)
                {
                    for (int i = 0; i < descStrs.Length; i++)
                    {
                        gearDescString += descStrs[i];
                    }
                }
                return gearDescString;
            }
            return StringGetter.GetSelectedGearDesc(gearName, valueArray);
        }

        /// <summary>
        /// Builds labels for every Grades value except the first and last, so an enum of N values
        /// gives N - 2 labels, each at its enum position minus one.
        /// </summary>
        protected void SetupGradeString()
        {
            var gradeArray = (Grades[])System.Enum.GetValues(typeof(Grades));
            GradeStrings = new string[gradeArray.Length - 2];
            for (int i = 1; i < gradeArray.Length - 1; i++)
            {
                GradeStrings[i - 1] = LogString.ToLogString(gradeArray[i]);
            }
        }

        protected void ShowGears()
        {
            GUILayout.BeginVertical("Box");
            for (int i = 0; i < gearDatas.Length; i++)
            {
                // With the grade filter on, grid position 0 keeps gears whose grade integer is 1,
                // position 1 keeps integer 2, and so on.
                if (UseShowByGrade == true && Grade + 1 != BitConvert.Enum32ToInt<Grades>(gearDatas[i].Grade))
                {
                    continue;
                }
                ShowGear(gearDatas[i]);
            }
            GUILayout.EndVertical();
        }

        protected void ShowDirectionButtons()
        {
            GUILayout.BeginHorizontal("Box");
            if (IndividualIndex > 0)
            {
                Button("이전", () =>
                {
                    IndividualIndex--;
                }, true, true);
            }
            else
            {
                // At either end, a grey label takes the place of the button, so the step can never
                // leave the array.
                ContentLabel("이전", Color.grey, true, true);
            }
            if (IndividualIndex < gearDatas.Length - 1)
            {
                Button("다음", () =>
                {
                    IndividualIndex++;
                }, true, true);
            }
            else
            {
                ContentLabel("다음", Color.grey, true, true);
            }
            GUILayout.EndHorizontal();
        }

        protected void ShowGear(GearData gearData)
        {
            string gearNameString = StringGetter.GetGearName(gearData.TID);
            string gearDescString = GetGearDescString(gearData.Name, gearData.Grade);
            bool containsKey = GameApp.data.gear.ContainsKey(gearData.TID);
            // A negative MaxLevel sends the gear down the ApplyGear path, whether or not the
            // player owns it.
            bool maxLevel = gearData.MaxLevel < 0;
            GUILayout.BeginHorizontal("Box");
            ContentLabel(GearCount.ToString(), 20, 5);
            GearCount++;
            if (maxLevel == true)
            {
                ApplyGear(gearData.Name, gearNameString, gearDescString);
            }
            else if (containsKey == true)
            {
                XGear gear = GameApp.data.gear.Find(gearData.TID);
                // A gear at or above MaxLevel gets a plain title with no button; below it, the
                // button shows the current level and upgrades by one.
                if (gear.Level >= gearData.MaxLevel)
                {
                    ShowMaxLevelGear(gearNameString, gearDescString);
                }
                else
                {
                    gearNameString = string.Format("{0}, <color=yellow>Lv.{1}</color>", gearNameString, gear.Level);
                    UpgradeGear(gearData, gearNameString, gearDescString);
                }
            }
            else
            {
                AddGear(gearData, gearNameString, gearDescString);
            }
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Adds by gear name, then marks the data changed and opens the notice if enabled.
        /// </summary>
        protected void AddGear(GearData gearData, string gearNameString, string gearDescString)
        {
            Button(gearNameString, () =>
            {
                GameApp.data.gear.Add(gearData.Name);
                isChanged = true;
                ShowNoticeUI(gearData.Name);
            }, true, true);
            ContentLabel(gearDescString, false, true);
        }

        protected void UpgradeGear(GearData gearData, string gearNameString, string gearDescString)
        {
            Button(gearNameString, () =>
            {
                GameApp.data.gear.Upgrade(gearData.TID);
                isChanged = true;
                ShowNoticeUI(gearData.Name);
            }, true, true);
            ContentLabel(gearDescString, false, true);
        }

        /// <summary>
        /// Instead of changing the collection, this sends PLAYER_GEAR_APPLIED with the gear name as
        /// its enum integer.
        /// </summary>
        protected void ApplyGear(GearNames gearName, string gearNameString, string gearDescString)
        {
            Button(gearNameString, () =>
            {
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_APPLIED, BitConvert.Enum32ToInt<GearNames>(gearName));
                isChanged = true;
                ShowNoticeUI(gearName);
            }, true, true);
            ContentLabel(gearDescString, false, true);
        }

        protected void ShowMaxLevelGear(string gearNameString, string gearDescString)
        {
            string gearNameText = string.Format("{0}, <color=yellow>Lv.Max</color>", gearNameString);
            TitleLabel(gearNameText, true, true);
            ContentLabel(gearDescString, false, true);
        }

        /// <summary>
        /// The UI_GEAR_NOTICE_OPEN event is only sent while the notice toggle in ShowOptions is on.
        /// </summary>
        protected void ShowNoticeUI(GearNames gearName)
        {
            if (UseNoticeUI)
            {
                GlobalEvent<GearNames>.Send(GlobalEventType.UI_GEAR_NOTICE_OPEN, gearName);
            }
        }
    }
}
