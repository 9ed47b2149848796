/*
 * Bundles a stage's prefab, audio clips and StageAssetData. TID comes from Data.StageName. The
 * Cinematic getter fills camera-cinematic settings from Data on each read. The Check methods
 * answer questions about the stage type and the IsStageTo flags held in Data.
 */
using ObmeRix.Data;
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Stage Setting Asset File
    /// </summary>
    [CreateAssetMenu(fileName = "StageAsset", menuName = "ObmeRix/Stage/StageAsset", order = 1)]
    public class StageAsset : ScriptableObject
    {
        #region Attributes
        [Space]
        public UnityEngine.GameObject stagePrefab;

        [Space]
        public AudioClip DefaultBGM;
        [Space]
        public AudioClip BattleBGM;
        [Space]
        public AudioClip ResultBGM;

        [Space]
        public AudioClip SceneOpeningSFX;

        [Space]
        public StageAssetData Data;
        #endregion

        public int TID
        {
            get { return this.Data.StageName.Enum32ToInt(); }
        }

        /// <summary>
        /// Each read starts from CinematicInfo.EnterStageCinematic() and overwrites its timing,
        /// amount and HUD fields with this stage's values, so the result reflects Data at the
        /// moment of the call. Data's CinematicType, CinematicFadeDuration and
        /// UseStageEnterCinematic are not applied here.
        /// </summary>
        public CinematicInfo Cinematic
        {
            get
            {
                CinematicInfo cinematic = CinematicInfo.EnterStageCinematic();
                cinematic.DelayTime = this.Data.CinematicDelayTime;
                cinematic.TweenDuration = this.Data.CinematicTweenDuration;
                cinematic.CinematicDuration = this.Data.CinematicDuration;
                cinematic.StartAmount = this.Data.CinematicStartAmount;
                cinematic.TargetAmount = this.Data.CinematicTargetAmount;
                cinematic.EndAmount = this.Data.CinematicEndAmount;
                cinematic.IsLinkedHUD = this.Data.CinematicIsLinkedHUD;
                cinematic.AppearType = this.Data.CinematicHUDAppearType;
                return cinematic;
            }
        }

        public bool CheckStageType(StageTypes stageType)
        {
            return this.Data.StageType == stageType ? true : false;
        }

        /// <summary>
        /// Only the two ingame stage types count. Every other StageTypes value, including the
        /// outgame ones, gives false.
        /// </summary>
        public bool CheckIngameStage()
        {
            return this.Data.StageType == StageTypes.IngameStage
                || this.Data.StageType == StageTypes.IngameStageBoss;
        }

        /// <summary>
        /// True only for the shop and weapon outgame types; ingame types give false.
        /// </summary>
        public bool CheckOutgameStage()
        {
            return this.Data.StageType == StageTypes.OutgameShop
                || this.Data.StageType == StageTypes.OutgameWeapon;
        }

        public bool CheckStageToMeetingPlace()
        {
            return this.Data.IsStageToMeetingPlace == true ? true : false;
        }

        public bool CheckStagesToAirCraft()
        {
            return this.Data.IsStagesToAirCraft == true ? true : false;
        }

        public bool CheckStageToBoss()
        {
            return this.Data.IsStageToBoss == true ? true : false;
        }

        public bool CheckStageToDoor()
        {
            return this.Data.IsStageToDoor == true ? true : false;
        }
    }
}
