/*
 * Draws a developer IMGUI panel that switches the playable character, levels it up, and learns,
 * upgrades or equips its traits by writing straight into the game data. Initialize builds the
 * label arrays once. OnSwitch syncs the grid selection with the stored character and reloads its
 * trait table. ShowWindow then redraws every frame: ShowCharacter first, then the type filter and
 * the trait list inside one scroll view. Character grid indices 0 to 3 stand for TIDs 1001 to
 * 1004. Picking another character stores it and sends a scene restart command.
 */
using System.Text;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.Develop
{
    public class DevelopCharacterGUI : XDevelopGUI
    {
        protected override DevelopGUINames Name => DevelopGUINames.Character;

        /// <summary>
        /// Trait table for the character that was current at the last OnSwitch; ShowCharacterTrait
        /// filters it per frame and AddAllCharacterTrait walks all of it.
        /// </summary>
        private CharacterTraitData[] characterTraitDatas;

        private string[] playerCharacterNames;
        /// <summary>
        /// Labels for the type grid, one per trait type after the first declared value;
        /// ShowCharacterTrait turns grid index i back into a type by adding one.
        /// </summary>
        private string[] traitTypes;

        /// <summary>
        /// Index into playerCharacterNames, kept in 0..3 so that TID = index + 1001.
        /// </summary>
        private int m_selectedCharacterIndex;
        private int m_selectedTypeIndex;

        private CharacterNames CurrentCharacterName => GameApp.data.character.CurrentCharacterName;

        private int CurrentCharacterTID => GameApp.data.character.CurrentCharacterTID;

        /// <summary>
        /// Reused for every trait row to build the button label; the Check* methods append status
        /// suffixes to it, so it must be cleared and given the name before they run.
        /// </summary>
        private StringBuilder traitNameStringBuilder;

        protected override void Initialize()
        {
            traitNameStringBuilder = new StringBuilder();
            LoadCharacterTraitTypes();
            LoadCharacterNames();
        }

        protected override void OnSwitch()
        {
            base.OnSwitch();

            // Maps the stored TID back to a grid index and clamps it: TID 1003 gives 2, while an
            // unlisted TID 1007 gives 6, clamped to 3.
            m_selectedCharacterIndex = Mathf.Clamp(GameApp.data.character.CurrentCharacterTID - 1001, 0, 3);
            LoadCharacterTraitDatas();
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);

            ShowCharacter();

            GUILayout.Space(10.0f);

            GUILayout.BeginVertical("Box");
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);

            ShowCharacterTraitTitle();
            ShowCharacterTrait();

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        protected void ShowCharacter()
        {
            // Runs every frame; ChangeCurrentCharacter only acts when the grid's TID differs from
            // the stored one.
            m_selectedCharacterIndex = SelectionGrid(m_selectedCharacterIndex, playerCharacterNames, 4);

            int characterTID = m_selectedCharacterIndex + 1001;
            ChangeCurrentCharacter(characterTID);

            GUILayout.BeginHorizontal();
            // An unowned character gets its first entry, an owned one levels up; either way one
            // trait point is added.
            Button("레벨 업", () => AddCharacterLevel(characterTID));

            GUILayout.BeginVertical();
            int maxEXPWithCurrentLevel = GameApp.data.character.GetMaxEXPWithCurrentLevel();
            int level = GameApp.data.character.Level;
            int ExperiencePoint = GameApp.data.character.ExperiencePoint;
            string levelStr = StringGetter.GetColorLevel(level);
            ContentLabel(levelStr, true, false);
            string expStr = $"EXP: {ExperiencePoint} / {maxEXPWithCurrentLevel}";
            ContentLabel(expStr, true, false);
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        protected void ShowCharacterTraitTitle()
        {
            m_selectedTypeIndex = SelectionGrid(m_selectedTypeIndex, traitTypes, 4);

            GUILayout.BeginHorizontal();
            Button("모든 캐릭터 특성 삭제", () => ClearCharacterTrait());
            Button("모든 캐릭터 특성 추가", () => AddAllCharacterTrait());
            GUILayout.EndHorizontal();
        }

        protected void ShowCharacterTrait()
        {
            int currentStep = 0;
            int traitTID = 0;
            CharacterNames characterName = CharacterNames.None;
            CharacterTraitTypes traitType = CharacterTraitTypes.None;
            float[] traitValues = null;
            string traitDesc = null;
            bool isLocked = false;
            bool isSelected = false;
            XCharacterTrait xCharacterTrait = null;
            int traitLevel = 1;
            // A row passes when it belongs to the selected character or to the shared Player
            // entry, and when it matches the selected type. A Step title is drawn whenever the
            // step differs from the last shown row, so data sorted by step gets one title per
            // step, and the first row always gets one unless its step is 0.
            for (int i = 0; i < characterTraitDatas.Length; i++)
            {
                characterName = (m_selectedCharacterIndex + 1001).IntToEnum32<CharacterNames>();
                if (CharacterNames.Player != characterTraitDatas[i].Character && characterName != characterTraitDatas[i].Character)
                {
                    continue;
                }
                traitType = (m_selectedTypeIndex + 1).IntToEnum32<CharacterTraitTypes>();
                if (traitType != characterTraitDatas[i].Type)
                {
                    continue;
                }

                if (currentStep != characterTraitDatas[i].Step)
                {
                    currentStep = characterTraitDatas[i].Step;
                    TitleLabel($"Step {currentStep}");
                }

                traitTID = characterTraitDatas[i].TID;
                TraitNames traitNameEnum = characterTraitDatas[i].Name;
                traitNameStringBuilder.Clear();
                traitNameStringBuilder.Append(StringGetter.GetTraitName(traitTID));
                xCharacterTrait = GameApp.data.trait.Find(traitTID);
                // Unlearned traits are described at level 1, so the text still shows what learning
                // them gives.
                traitLevel = 1;
                if (xCharacterTrait != null)
                {
                    traitLevel = xCharacterTrait.Level;
                }
                traitValues = traitNameEnum.GetValuesForString(traitLevel);
                traitDesc = StringGetter.GetTraitDesc(traitNameEnum, traitValues);

                // The call order fixes the suffix order on the label: level or Lv.Max, then
                // Locked, then Selected. CheckTraitMaxLevel runs only for learned traits because
                // it reads the learned trait's level.
                bool isLearned = CheckTraitContains(traitTID);
                bool isMaxLevel = isLearned ? CheckTraitMaxLevel(characterTraitDatas[i]) : false;
                isLocked = CheckTraitLocked(characterTraitDatas[i]);
                isSelected = CheckTraitSelecteded(traitTID);

                GUILayout.BeginVertical("Box");
                GUILayout.BeginHorizontal("Box");
                // Maxed and locked traits get a button with no action; only the last branch can
                // add or upgrade.
                if (isMaxLevel)
                {
                    Button(traitNameStringBuilder.ToString());
                    ContentLabel(traitDesc, false, false);
                }
                else if (isLocked)
                {
                    Button(traitNameStringBuilder.ToString());
                    ContentLabel(traitDesc, false, false);
                }
                else
                {
                    Button(traitNameStringBuilder.ToString(), () => AddCharacterTrait(traitTID));
                    ContentLabel(traitDesc, false, false);
                }
                GUILayout.EndHorizontal();

                if (isLocked)
                {
                    ContentLabel(StringGetter.ToErrorString("캐릭터 레벨이 부족합니다."), false, false);
                }

                // A learned trait not yet in the preset gets a select button that stores it at its
                // type and step.
                if (isLearned && isSelected == false)
                {
                    Button("선택", () => SetCharacterTrait(traitType.Enum32ToInt(), currentStep, traitTID));
                }
                GUILayout.EndVertical();
            }
        }

        protected bool CheckTraitContains(int traitTID)
        {
            return GameApp.data.trait.ContainsKey(traitTID);
        }

        /// <summary>
        /// Precondition: the trait is learned, since Find's result is used without a null check.
        /// Below MaxLevel it appends the coloured level and returns false; at or above it, it
        /// appends Lv.Max and returns true.
        /// </summary>
        protected bool CheckTraitMaxLevel(CharacterTraitData traitData)
        {
            XCharacterTrait xCharacterTrait = GameApp.data.trait.Find(traitData.TID);
            if (traitData.MaxLevel > xCharacterTrait.Level)
            {
                traitNameStringBuilder.Append(StringGetter.GetColorLevel(xCharacterTrait.Level));
                return false;
            }
            traitNameStringBuilder.Append(StringGetter.ToWarningString("Lv.Max"));
            return true;
        }

        /// <summary>
        /// A trait is locked while the character level is below its unlock level; for example,
        /// unlock level 5 at character level 3 appends Locked and returns true.
        /// </summary>
        protected bool CheckTraitLocked(CharacterTraitData traitData)
        {
            if (traitData.UnlockCharacterLevel > GameApp.data.character.Level)
            {
                traitNameStringBuilder.Append(StringGetter.ToErrorString(" Locked"));
                return true;
            }
            return false;
        }

        protected bool CheckTraitSelecteded(int traitTID)
        {
            if (GameApp.data.trait.ContainsTraitInPreset(traitTID))
            {
                traitNameStringBuilder.Append(StringGetter.ToColorString(" Selected", Color.cyan));
                return true;
            }
            return false;
        }

        protected void LoadCharacterTraitDatas()
        {
            characterTraitDatas = JsonDataManager.GetCharacterTraitDatasClone(CurrentCharacterTID);
        }

        protected void LoadCharacterTraitTypes()
        {
            CharacterTraitTypes[] enumValues = (CharacterTraitTypes[])System.Enum.GetValues(typeof(CharacterTraitTypes));
            int count = enumValues.Length;
            // Drops the first declared enum value, so an enum with 5 values yields 4 labels.
            traitTypes = new string[count - 1];
            for (int i = 0; i < count - 1; i++)
            {
                traitTypes[i] = StringGetter.GetTraitType(enumValues[i + 1]);
            }
        }

        protected void LoadCharacterNames()
        {
            playerCharacterNames = new string[]
            {
                StringGetter.GetCharacterName(1001),
                StringGetter.GetCharacterName(1002),
                StringGetter.GetCharacterName(1003),
                StringGetter.GetCharacterName(1004),
            };
        }

        /// <summary>
        /// The first call learns the trait for the current character, and later calls upgrade it;
        /// the max-level limit is checked by the callers.
        /// </summary>
        protected void AddCharacterTrait(int traitTID)
        {
            if (GameApp.data.trait.ContainsKey(traitTID) == false)
            {
                GameApp.data.trait.Add(CurrentCharacterTID, traitTID);
            }
            else
            {
                GameApp.data.trait.Upgrade(traitTID);
            }
        }

        protected void SetCharacterTrait(int traitType, int step, int traitTID)
        {
            GameApp.data.trait.SetTraitInPreset(traitType, step, traitTID);
        }

        protected void AddCharacterLevel(int characterTID)
        {
            if (GameApp.data.character.ContainsKey(characterTID) == false)
            {
                GameApp.data.character.Add(characterTID);
                GameApp.data.trait.PointUp();
            }
            else
            {
                GameApp.data.character.LevelUp();
                GameApp.data.trait.PointUp();
            }
        }

        protected void ClearCharacterTrait()
        {
            // Removes from the last key down so removals do not shift keys still to visit; when the
            // loop ends, points are reset to one per character level.
            for (int i = GameApp.data.trait.Count - 1; i >= 0; i--)
            {
                int traitTID = GameApp.data.trait.Keys[i];
                GameApp.data.trait.Remove(traitTID);
            }
            GameApp.data.trait.SetPoint(GameApp.data.character.Level);
        }

        /// <summary>
        /// Each call raises every unfinished trait in the loaded table by one level, learning it if
        /// absent. It covers all types and ignores the lock check, skips traits already at
        /// MaxLevel, and reaching MaxLevel takes repeated calls.
        /// </summary>
        protected void AddAllCharacterTrait()
        {
            for (int i = 0; i < characterTraitDatas.Length; i++)
            {
                XCharacterTrait xCharacterTrait = GameApp.data.trait.Find(characterTraitDatas[i].TID);
                if (xCharacterTrait == null || xCharacterTrait.Level < characterTraitDatas[i].MaxLevel)
                {
                    AddCharacterTrait(characterTraitDatas[i].TID);
                }
            }
        }

        /// <summary>
        /// Adds the character and its first weapon, makes both current, then sends a scene restart
        /// command; the TID check keeps the per-frame call from restarting every frame.
        /// </summary>
        protected void ChangeCurrentCharacter(int characterTID)
        {
            if (GameApp.data.character.CurrentCharacterTID != characterTID)
            {
                GameApp.data.character.AddCharacter(characterTID);
                GameApp.data.character.SetCharacter(characterTID);

                GameApp.data.weapon.AddCharacterFirstWeapon(characterTID);
                GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(characterTID);

                GlobalEvent.Send(GlobalEventType.COMMAND_RESTART_SCENE);
            }
        }
    }
}
