/*
 * Draws a developer window for inspecting and editing the player's cores, one core type at a time.
 * Initialize builds the type and grade labels, loads the cores of the first type and gives each
 * core a grade slot. ShowWindow then runs on every IMGUI pass. It draws the type selector, then
 * either one core with previous/next buttons or every core of the type. Each core panel depends on
 * whether GameApp.data.core holds its TID: owned cores get grade/level buttons, and unowned ones
 * get a grade picker and an Add button. selectedGradeTypes must stay as long as coreDatas, because
 * ShowCore indexes both with the same index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.Develop
{
    /// <summary>
    /// Editor window for cores; it is registered under DevelopGUINames.Core, and every edit sets
    /// isChanged for the base class to read.
    /// </summary>
    public class DevelopCoreGUI : XDevelopGUI
    {
        /// <summary>
        /// Cores of the selected type with blocked entries removed, rebuilt by RegisterCoreDatas
        /// whenever the type changes.
        /// </summary>
        private CoreData[] coreDatas;
        /// <summary>
        /// Fixed list of four types; its order is the order of the type selection grid, and
        /// selectedCoreTypeIndex indexes it.
        /// </summary>
        private CoreTypes[] coreTypes;

        private int selectedCoreTypeIndex;
        private int selectedCoreIndex;

        private bool isIndividualShow = true;

        private List<string> typesString = new List<string>();
        private List<string> gradeString = new List<string>();
        /// <summary>
        /// Grade grid position chosen for each core the player does not own, parallel to coreDatas;
        /// rebuilt as all zeros whenever coreDatas is rebuilt, so six cores give six zeros.
        /// </summary>
        private List<int> selectedGradeTypes = new List<int>();

        /// <summary>
        /// These strings are scratch values overwritten by every ShowCore call; in list mode they
        /// hold whichever core was drawn last.
        /// </summary>
        private string coreNameString;
        private string coreSubtitleString;
        private string coreDescString;
        private string coreValueString;
        private string gradeContent;
        private string levelContent;
        private float[] values;

        // --------------------------------------------------------------------------------------

        private StringBuilder sb = new StringBuilder();

        protected override DevelopGUINames Name
        {
            get
            {
                return DevelopGUINames.Core;
            }
        }

        /// <summary>
        /// RegisterTypeString must run before RegisterCoreDatas, because RegisterCoreDatas reads
        /// coreTypes[selectedCoreTypeIndex].
        /// </summary>
        protected override void Initialize()
        {
            RegisterTypeString();
            RegisterGradeString();

            selectedCoreTypeIndex = 0;
            selectedCoreIndex = 0;

            RegisterCoreDatas();
            selectedGradeTypes.Clear();
            // A new int array is zero-filled, so every unowned core starts at the first grade
            // position.
            selectedGradeTypes.AddRange(new int[coreDatas.Length]);
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);
            // Cleared on each pass; only a button callback that edits data sets it back to true.
            isChanged = false;
            ShowCoreTypes();
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);
            GUILayout.BeginVertical("Box");
            {
                if (isIndividualShow)
                {
                    ShowMoveCoreIndex();
                    ShowCore(selectedCoreIndex);
                }
                else
                {
                    for (int i = 0; i < coreDatas.Length; i++)
                    {
                        ShowCore(i);
                        GUILayout.Space(5);
                    }
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
        }

        private void ShowCoreTypes()
        {
            GUILayout.BeginVertical("Box");
            int value = SelectionGrid(selectedCoreTypeIndex, typesString.ToArray(), 4);
            // On a type change the core index goes back to 0, because the old index may not exist
            // in the new, possibly shorter list.
            if (value != selectedCoreTypeIndex)
            {
                selectedCoreTypeIndex = value;
                selectedCoreIndex = 0;
                RegisterCoreDatas();
                selectedGradeTypes.Clear();
                selectedGradeTypes.AddRange(new int[coreDatas.Length]);
            }

            // Grid position and description key differ by one: position 0 asks for the description
            // of type 1.
            ContentLabel(StringGetter.GetCoreTypeDesc(selectedCoreTypeIndex + 1));
            // For every core of the current type whose TID is not in the player's collection, adds
            // it at Grades.Normal; cores already owned are left as they are.
            Button("현재 코어 타입 모두 강화", () =>
            {
                for (int i = 0; i < coreDatas.Length; i++)
                {
                    if (GameApp.data.core.ContainsKey(coreDatas[i].TID) == false)
                    {
                        GameApp.data.core.Add(coreDatas[i].Name, Grades.Normal);
                    }
                }
            }, false, true);

            // Only the label differs between modes; clicking the toggle flips isIndividualShow for
            // the next pass.
            if (isIndividualShow)
            {
                isIndividualShow = GUILayout.Toggle(isIndividualShow, "타입별 코어 보기로 전환", GUILayout.Height(buttonHeight));
            }
            else
            {
                isIndividualShow = GUILayout.Toggle(isIndividualShow, "개별 코어 보기로 전환", GUILayout.Height(buttonHeight));
            }
            GUILayout.EndVertical();
        }

        private void ShowMoveCoreIndex()
        {
            GUILayout.BeginHorizontal();
            {
                // At either end, a grey button with a null action stands in for the arrow, so the
                // row keeps its layout.
                if (selectedCoreIndex > 0)
                {
                    Button("이전 코어", () =>
                    {
                        selectedCoreIndex = Mathf.Max(selectedCoreIndex - 1, 0);
                    }, true, true);
                }
                else
                {
                    Button(StringGetter.ToColorString("이전 코어", Color.grey), null, true, true);
                }

                if (selectedCoreIndex < coreDatas.Length - 1)
                {
                    Button("다음 코어", () =>
                    {
                        // The clamp keeps the index at most coreDatas.Length - 1 even if the
                        // callback runs more than once.
                        selectedCoreIndex = Mathf.Min(selectedCoreIndex + 1, coreDatas.Length - 1);
                    }, true, true);
                }
                else
                {
                    Button(StringGetter.ToColorString("다음 코어", Color.grey), null, true, true);
                }
            }
            GUILayout.EndHorizontal();
        }

        private void ShowCore(int index)
        {
            // Guards an index past the end of the list; an empty type list draws nothing.
            if (coreDatas.Length <= index)
            {
                return;
            }
            if (coreDatas[index].IsBlock)
            {
                return;
            }

            {
                GUILayout.BeginVertical("Box");

                coreNameString = StringGetter.GetCoreName(coreDatas[index].Name);
                coreSubtitleString = StringGetter.GetCoreAttackMethod(coreDatas[index].CoreAttackMethod);
                coreDescString = StringGetter.GetCoreDesc(coreDatas[index].Name);

                // An owned core shows its stored grade and level; an unowned one shows values for
                // the grade picked in the grid.
                if (GameApp.data.core.ContainsKey(coreDatas[index].TID))
                {
                    XCore core = GameApp.data.core.Find(coreDatas[index].TID);
                    Grades grade = BitConvert.IntToEnum32<Grades>(core.Grade);

                    gradeContent = string.Format(" {0} ", StringGetter.GetGrade(core.Grade));
                    levelContent = string.Format(" Lv.<color=yellow>{0}</color>", core.Level);

                    // The shared builder is cleared first, then joins name, grade and level into
                    // one title, for example "Name  Rare  Lv.3".
                    sb.Clear();
                    sb.Append(coreNameString);
                    sb.Append(gradeContent);
                    sb.Append(levelContent);
                    coreNameString = sb.ToString();

                    SetSelectedValueString(index, grade);
                    ShowString();
                    ShowButtonsForMyCore(coreDatas[index].TID);
                }
                else
                {
                    // Grid positions are shifted by one to become grade integers: position 0 is
                    // passed to IntToEnum32 as 1.
                    Grades grade = BitConvert.IntToEnum32<Grades>(selectedGradeTypes[index] + 1);

                    SetValueString(index, grade);
                    ShowString();
                    // The grid is drawn after the value text, so a new pick only changes the shown
                    // values on the next pass.
                    selectedGradeTypes[index] = SelectionGrid(selectedGradeTypes[index], gradeString.ToArray(), gradeString.Count);
                    ShowButtonsForNewCore(coreDatas[index].TID, grade);
                }
                GUILayout.EndVertical();
            }
        }

        /// <summary>
        /// Each button's closure captures this core's TID; the collection methods do the actual
        /// edit.
        /// </summary>
        private void ShowButtonsForMyCore(int tid)
        {
            GUILayout.BeginHorizontal();
            Button("Upgrade", () =>
            {
                GameApp.data.core.Upgrade(tid);
                isChanged = true;
            }, true, true);
            Button("Downgrade", () =>
            {
                GameApp.data.core.Downgrade(tid);
                isChanged = true;
            }, true, true);
            Button("LevelUp", () =>
            {
                GameApp.data.core.LevelUp(tid);
                isChanged = true;
            }, true, true);
            Button("LevelDown", () =>
            {
                GameApp.data.core.LevelDown(tid);
                isChanged = true;
            }, true, true);
            GUILayout.EndHorizontal();
        }

        private void ShowButtonsForNewCore(int tid, Grades grade)
        {
            Button("Add", () =>
            {
                // Adds the core at the grade chosen in the grid when this panel was drawn.
                GameApp.data.core.Add(tid, grade);
                isChanged = true;
            }, true, true);
        }

        private void ShowString()
        {
            TitleLabel(coreNameString);
            GUILayout.Space(5);
            ContentLabel(StringGetter.ToSelectString(coreSubtitleString));
            GUILayout.Space(5);
            ContentLabel(coreDescString);
            GUILayout.Space(5);
            ContentLabel(coreValueString);
        }

        private void RegisterTypeString()
        {
            // This array order fixes both the type grid layout and the index passed to
            // RegisterCoreDatas.
            coreTypes = new CoreTypes[] { CoreTypes.Electric, CoreTypes.Ignition, CoreTypes.Frozen, CoreTypes.Toughness };
            for (int i = 0; i < coreTypes.Length; i++)
            {
                typesString.Add(StringGetter.GetCoreType(coreTypes[i]));
            }
        }

        private void RegisterGradeString()
        {
            // Adds one label per integer from Normal to Hero, both ends included; this list length
            // also sets the grade grid's column count.
            int index = BitConvert.Enum32ToInt<Grades>(Grades.Normal);
            int last = BitConvert.Enum32ToInt<Grades>(Grades.Hero);
            for (int i = index; i <= last; i++)
            {
                gradeString.Add(StringGetter.GetGrade(i));
            }
        }

        private void RegisterCoreDatas()
        {
            // Takes the cloned core data for the selected type and keeps only entries whose
            // IsBlock is false.
            CoreData[] list = JsonDataManager.FindCoreDataCloneWithType(coreTypes[selectedCoreTypeIndex]);
            List<CoreData> newList = new List<CoreData>();
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].IsBlock == false)
                {
                    newList.Add(list[i]);
                }
            }
            coreDatas = newList.ToArray();
        }

        private void SetValueString(int index, Grades grade)
        {
            // For an unowned core, values come from a single GetValuesForString call with the flag
            // set to false.
            float[] valueArray = CoreEx.GetValuesForString(coreDatas[index].Name, grade, false);
            coreValueString = StringGetter.GetCoreValue(coreDatas[index].Name, valueArray);
        }

        private void SetSelectedValueString(int index, Grades grade)
        {
            // For an owned core, the values are fetched twice, with the flag false and then true,
            // and both arrays are handed to GetCoreSelectedValue.
            var valArray1 = CoreEx.GetValuesForString(coreDatas[index].Name, grade, false);
            var valArray2 = CoreEx.GetValuesForString(coreDatas[index].Name, grade, true);
            coreValueString = StringGetter.GetCoreSelectedValue(coreDatas[index].Name, valArray1, valArray2);
        }
    }
}
