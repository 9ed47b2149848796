/*
 * Lists the player character's stats in a debug window. OnSwitch loads a clone of all stat data
 * once, and if a player exists it fills the title and value lists. ShowWindow can optionally
 * rebuild those lists every frame, then draws one row per entry. Stats that differ from their
 * default value come first and are highlighted, followed by the stats still at default.
 */
namespace ObmeRix.Develop
{
    using System.Collections.Generic;
    using ObmeRix.Data;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class DevelopStatGUI : XDevelopGUI
    {
        /// <summary>
        /// titles and contents are parallel lists that RefreshString fills together. They are
        /// cleared and refilled on every refresh.
        /// </summary>
        private readonly List<string> titles = new List<string>();
        private readonly List<string> contents = new List<string>();

        private StatData[] statDatas;
        private bool UseRefreshOnUpdate;

        protected override DevelopGUINames Name
        {
            get => DevelopGUINames.Stat;
        }

        protected override void OnSwitch()
        {
            base.OnSwitch();

            if (statDatas == null)
            {
                // Loaded lazily on the first switch and kept for later switches.
                statDatas = JsonDataManager.GetAllStatDataClone();
            }

            if (statDatas == null)
            {
                return;
            }

            if (statDatas.Length == 0)
            {
                return;
            }

            if (CharacterManager.playerCharacter == null)
            {
                return;
            }

            RefreshString();
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);

            // 실시간 갱신
            UseRefreshOnUpdate = Toggle(UseRefreshOnUpdate, "실시간 업데이트");
            if (UseRefreshOnUpdate == true)
            {
                // When the toggle is on, the lists are rebuilt on every frame so the values track
                // live changes.
                RefreshString();
            }

            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);

            for (int i = 0; i < contents.Count; i++)
            {
                GUILayout.BeginHorizontal("Box");
                {
                    TitleLabel(titles[i], false, true);
                    TitleLabel(contents[i], true, true);
                }
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();
        }

        protected void RefreshString()
        {
            // Without a player character, the lists keep their previous contents.
            if (CharacterManager.playerCharacter == null)
            {
                return;
            }

            titles.Clear();
            contents.Clear();

            // This first pass lists only stats whose value differs from the default, with
            // highlighted titles. The second pass adds the stats still at default. Entries with
            // StatNames.None and stats missing from the statSystem are skipped in both passes.
            for (int i = 0; i < statDatas.Length; i++)
            {
                var statName = statDatas[i].Name;
                if (statName == StatNames.None)
                {
                    continue;
                }

                if (CharacterManager.playerCharacter.statSystem.ContainsKey(statName) == false)
                {
                    continue;
                }

                var stat = CharacterManager.playerCharacter.statSystem.Find(statName);
                if (stat.IsDefaultValue == false)
                {
                    titles.Add(StringGetter.ToSelectString(StringGetter.GetStatName(statDatas[i].TID)));
                    contents.Add(stat.CalculateFinalValueText());
                }
            }

            for (int i = 0; i < statDatas.Length; i++)
            {
                var statName = statDatas[i].Name;
                if (statName == StatNames.None)
                {
                    continue;
                }

                if (CharacterManager.playerCharacter.statSystem.ContainsKey(statName) == false)
                {
                    continue;
                }

                var stat = CharacterManager.playerCharacter.statSystem.Find(statName);
                if (stat.IsDefaultValue == true)
                {
                    titles.Add(StringGetter.GetStatName(statDatas[i].TID));
                    contents.Add(stat.CalculateFinalValueText());
                }
            }
        }
    }
}
