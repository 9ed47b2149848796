/*
 * Each Setup builds its own GameDataManager and picks one of two layouts: the detail widgets with
 * the empty label hidden, or the empty label alone. Select and Deselect only toggle the highlight
 * image. Decide turns on a blinking confirmation image, and nothing in this class turns it off
 * again.
 */
using UnityEngine;


namespace ObmeRix.UI {
    /// <summary>
    /// One save-slot card. Setup reads the slot's saved game as the game loads its own and shows
    /// its details, or the empty-slot label when the slot holds none that can be read.
    /// </summary>
    public class UCSelectSaveSlotCard : XBehaviour {

        public UCPortrait Portrait;
        public UCBaseText LevelText;
        public UCBaseText EmptyText;
        public UCBaseText LocationText;
        public UCBaseText DifficultyText;
        public UCBaseText PlayTimeText;
        public UCBaseText LastSaveTimeText;
        public UCBaseImage SelectedImage;
        public UCBaseImage DecidedImage;


        #region Refresh

        public void Setup(int index) {
            // Because each card gets a new manager instance, the data one card loads is never
            // shared with another card.
            Data.Game.GameDataManager gameDataManager = new Data.Game.GameDataManager();
            // Contents are shown before they are filled, and RefreshContents runs only after a
            // successful Load, so gameData is never read for an empty slot.
            if (gameDataManager.Load(index)) {
                ActivateContents();
                RefreshContents(gameDataManager.Data);
            } else {
                DeactivateContents();
            }
        }

        /// <summary>
        /// Every widget is optional; an unassigned one is skipped here, in DeactivateContents and
        /// in RefreshContents.
        /// </summary>
        private void ActivateContents() {
            if (EmptyText != null) {
                EmptyText.SetActive(false);
            }
            if (Portrait != null) {
                Portrait.SetActive(true);
            }
            if (LevelText != null) {
                LevelText.SetActive(true);
            }
            if (LocationText != null) {
                LocationText.SetActive(true);
            }
            if (DifficultyText != null) {
                DifficultyText.SetActive(true);
            }
            if (PlayTimeText != null) {
                PlayTimeText.SetActive(true);
            }
            if (LastSaveTimeText != null) {
                LastSaveTimeText.SetActive(true);
            }
        }

        private void DeactivateContents() {
            if (EmptyText != null) {
                EmptyText.SetActive(true);
            }
            if (Portrait != null) {
                Portrait.SetActive(false);
            }
            if (LevelText != null) {
                LevelText.SetActive(false);
            }
            if (LocationText != null) {
                LocationText.SetActive(false);
            }
            if (DifficultyText != null) {
                DifficultyText.SetActive(false);
            }
            if (PlayTimeText != null) {
                PlayTimeText.SetActive(false);
            }
            if (LastSaveTimeText != null) {
                LastSaveTimeText.SetActive(false);
            }
        }

        private void RefreshContents(Data.Game.GameData gameData) {
            if (Portrait != null) {
                Portrait.Setup(gameData.character.CurrentCharacterName);
            }

            if (LevelText != null) {
                string level = StringGetter.GetColorLevel(gameData.character.Level);
                LevelText.SetText(level);
            }

            if (LocationText != null) {
                string stage = StringGetter.GetStageName(gameData.stage.CurrentStageTID);
                LocationText.SetText(stage);
            }

            if (DifficultyText != null) {
                // Difficulty is shown as fixed text followed by the number, so a difficulty of 3
                // reads "ASSAULT LEVEL 3".
                string difficulty = string.Format("ASSAULT LEVEL {0}", gameData.stage.GetDifficulty());
                DifficultyText.SetText(difficulty);
            }

            if (PlayTimeText != null) {
                // Play time is formatted by the ToTimeString extension, while the last save time
                // string comes ready-made from the statistics data.
                string value = gameData.statistics.GamePlayTime.ToTimeString();
                PlayTimeText.SetText(value);
            }

            if (LastSaveTimeText != null) {
                string recentSaveTime = gameData.statistics.GetGameSaveTimeString();
                LastSaveTimeText.SetText(recentSaveTime);
            }
        }

        #endregion Refresh


        #region Control

        public void Select() {
            if (SelectedImage != null) {
                SelectedImage.SetActive(true);
            }
        }

        public void Deselect() {
            if (SelectedImage != null) {
                SelectedImage.SetActive(false);
            }
        }

        public void Decide() {
            if (DecidedImage != null) {
                DecidedImage.SetActive(true);
                DecidedImage.StartBlink(0.2f, 1);
            }
        }

        #endregion Control

    }
}
