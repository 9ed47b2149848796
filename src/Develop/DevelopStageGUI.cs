/*
 * A developer window for stage control: it moves to adjacent stages, changes difficulty and risk
 * level, and jumps to any listed stage. Initialize caches every StageNames value and builds the
 * button labels. OnSwitch rebuilds those labels so the current-stage highlight is up to date. Each
 * ShowWindow draws three fixed boxes, then a scrolling grid of stage buttons grouped by chapter.
 * Buttons either send global move events or call stage data methods, and then set isChanged.
 */
namespace ObmeRix.Develop
{
    using UnityEngine;

    public class DevelopStageGUI : XDevelopGUI
    {
        /// <summary>
        /// stageTID and stageNameString are shared scratch fields. ShowAdjacentStage,
        /// ShowCustomStage and RefreshStageNameString all overwrite them.
        /// </summary>
        private int stageTID;
        private int showCount;
        private int chapterTID;
        private string stageNameString;
        /// <summary>
        /// m_stageCandidates and m_stageNames are parallel arrays of equal length: m_stageNames[i]
        /// labels m_stageCandidates[i]. Index 0 is skipped by both loops, and a null label means no
        /// button is drawn.
        /// </summary>
        private StageNames[] m_stageCandidates;
        private string[] m_stageNames;

        protected override DevelopGUINames Name
        {
            get => DevelopGUINames.Stage;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Enum.GetValues returns the values sorted by their numeric value, which keeps stages
            // of one chapter next to each other.
            m_stageCandidates = (StageNames[])System.Enum.GetValues(typeof(StageNames));

            RefreshStageNameString();
        }

        protected override void OnSwitch()
        {
            base.OnSwitch();
            // The current stage may have changed since the last build, so the labels are rebuilt
            // to move the highlight.
            RefreshStageNameString();
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);

            GUILayout.BeginVertical("Box");
            ShowAdjacentStage();
            GUILayout.EndVertical();

            GUILayout.BeginVertical("Box");
            ShowDifficulty();
            GUILayout.EndVertical();

            GUILayout.BeginVertical("Box");
            ShowRiskLevel();
            GUILayout.EndVertical();

            // Only the custom stage list scrolls. The adjacent, difficulty and risk boxes above it
            // stay in place.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);

            {
                GUILayout.BeginVertical("Box");
                ShowCustomStage();
                GUILayout.EndVertical();
            }

            GUILayout.EndScrollView();
        }

        protected void ShowAdjacentStage()
        {
            // 이전 스테이지로
            if (GameApp.data.stage.PrevStageTID != 0)
            {
                // This row is drawn only when PrevStageTID is nonzero. A TID of 0 hides it.
                GUILayout.BeginHorizontal();
                {
                    stageNameString = StringGetter.GetStageName(GameApp.data.stage.PrevStageTID);
                    stageNameString = $"이전 스테이지로 ({stageNameString})";

                    Button(
                        contentText: stageNameString,
                        listener: () =>
                        {
                            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_PREV_STAGE);
                            isChanged = true;
                        },
                        false,
                        true);
                    GUILayout.Label(" ' [ ' 키로 이동 가능합니다.");
                }
                GUILayout.EndHorizontal();
            }

            // 다음 스테이지로
            if (GameApp.data.stage.NextStageTID != 0)
            {
                // As with the previous stage, a NextStageTID of 0 hides this row.
                GUILayout.BeginHorizontal();
                {
                    stageNameString = StringGetter.GetStageName(GameApp.data.stage.NextStageTID);
                    stageNameString = $"다음 스테이지로 ({stageNameString})";

                    Button(
                        contentText: stageNameString,
                        listener: () =>
                        {
                            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
                            isChanged = true;
                        },
                        width: buttonWidth + 50,
                        height: buttonHeight);
                    GUILayout.Label(" ' ] ' 키로 이동 가능합니다.");
                }
                GUILayout.EndHorizontal();
            }
        }

        protected void ShowCustomStage()
        {
            // The counters are reset on every draw because the layout is rebuilt from scratch each
            // frame.
            showCount = 0;
            chapterTID = 0;

            // This row opened before the loop balances the first End call made inside it.
            GUILayout.BeginHorizontal();
            for (int i = 1; i < m_stageNames.Length; i++)
            {
                // Empty labels mark index 0 or stages without an asset, and these are skipped.
                if (string.IsNullOrEmpty(m_stageNames[i]) == true)
                {
                    continue;
                }

                stageTID = BitConvert.Enum32ToInt(m_stageCandidates[i]);

                // 챕터 변경 시
                int chapterTIDNew = Mathf.FloorToInt(stageTID * 0.01f);
                // A new chapter closes the current row, adds a 10px gap, opens a new row, and sets
                // showCount to 1 to count this button.
                if (chapterTIDNew != chapterTID)
                {
                    chapterTID = chapterTIDNew;

                    showCount = 1;
                    GUILayout.EndHorizontal();
                    GUILayout.Space(10);
                    GUILayout.BeginHorizontal();
                }
                else
                {
                    // Within a chapter, a new row starts every three buttons. showCount goes 1, 2,
                    // 3, and the fourth button sees 3 % 3 == 0 and wraps.
                    if (showCount % 3 == 0)
                    {
                        GUILayout.EndHorizontal();
                        GUILayout.BeginHorizontal();
                    }

                    showCount++;
                }

                Button(
                    contentText: m_stageNames[i],
                    listener: () =>
                    {
                        GlobalEvent<int>.Send(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, stageTID);
                        isChanged = true;
                    },
                    width: buttonWidth + 50,
                    height: buttonHeight);
            }

            GUILayout.EndHorizontal();
        }

        protected void ShowDifficulty()
        {
            // Shows the current difficulty against the maximum, both read fresh each frame.
            string stateText = $"난이도: {GameApp.data.stage.GetDifficulty()}/{GameApp.data.stage.GetMaxDifficulty()}";
            TitleLabel(stateText, false, false);

            GUILayout.BeginHorizontal();
            Button(
                contentText: "현재 난이도 감소",
                listener: () =>
                {
                    GameApp.data.stage.DowngradeDifficulty();
                    isChanged = true;
                },
                true,
                true);

            Button(
                contentText: "현재 난이도 증가",
                listener: () =>
                {
                    GameApp.data.stage.UpgradeDifficulty();
                    isChanged = true;
                },
                true,
                true);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            Button(
                contentText: "최대 난이도 감소",
                listener: () =>
                {
                    GameApp.data.stage.DowngradeMaxDifficulty();
                    isChanged = true;
                },
                true,
                true);

            Button(
                contentText: "최대 난이도 증가",
                listener: () =>
                {
                    GameApp.data.stage.UpgradeMaxDifficulty();
                    isChanged = true;
                },
                true,
                true);
            GUILayout.EndHorizontal();
        }

        protected void ShowRiskLevel()
        {
            // The maximum comes from a game constant and is formatted with no decimals.
            string stateText =
                $"위험수준: {GameApp.data.stage.RiskLevel}/" +
                $"{ObmeRix.Data.JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX):0}";

            TitleLabel(stateText, false, false);

            GUILayout.BeginHorizontal();
            Button(
                contentText: "감소",
                listener: () =>
                {
                    // Decrease passes a step of 1, while RiskLevelUp takes no argument.
                    GameApp.data.stage.RiskLevelDown(1);
                    isChanged = true;
                },
                true,
                true);

            Button(
                contentText: "증가",
                listener: () =>
                {
                    GameApp.data.stage.RiskLevelUp();
                    isChanged = true;
                },
                true,
                true);
            GUILayout.EndHorizontal();
        }

        protected void RefreshStageNameString()
        {
            // A new array is allocated on every refresh. Slot 0 and stages without an asset stay
            // null.
            m_stageNames = new string[m_stageCandidates.Length];
            for (int i = 1; i < m_stageCandidates.Length; i++)
            {
                stageTID = BitConvert.Enum32ToInt(m_stageCandidates[i]);

                // The enum name is used when no display name is found.
                stageNameString = StringGetter.GetStageName(m_stageCandidates[i]);
                if (string.IsNullOrEmpty(stageNameString) == true)
                {
                    stageNameString = m_stageCandidates[i].ToString();
                }

                // The current stage's label is wrapped with ToSelectString so it stands out in the
                // grid.
                if (GameApp.data.stage.CurrentStageTID == stageTID)
                {
                    stageNameString = StringGetter.ToSelectString(stageNameString);
                }

                var stageAsset = ObmeRix.Data.AssetManager.GetStageAsset(stageTID);
                // A stage without an asset gets no label, so ShowCustomStage draws no button for
                // it.
                if (stageAsset == null)
                {
                    continue;
                }

                var stageType = stageAsset.Data.StageType;
                // The label is bold rich text followed by the TID, for example "<b>name</b>
                // (1203)". Boss stages pass the TID through ToErrorString instead.
                if (stageType == StageTypes.IngameStageBoss)
                {
                    m_stageNames[i] = $"<b>{stageNameString}</b> ({StringGetter.ToErrorString(stageTID)})";
                }
                else
                {
                    m_stageNames[i] = $"<b>{stageNameString}</b> ({stageTID})";
                }
            }
        }
    }
}
