/*
 * Serializable per-stage settings: identity and type; previous, door and port stage names;
 * IsStageTo flags; battle timing; camera follow, cinematic offset and boundary options; HUD
 * visibility; and stage-entry cinematic values. As a struct it is copied on assignment, so
 * changing a copy leaves the asset's Data untouched. Its two methods work on PortStageNames.
 */
using System;
using ObmeRix.Data;
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 스테이지 에셋 정보
    /// </summary>
    [Serializable]
    public struct StageAssetData
    {
        public ChapterNames ChapterName;
        public StageNames StageName;
        public StageTypes StageType;

        public StageNames PrevStageName;
        public StageNames[] DoorStageNames;
        public StageNames[] PortStageNames;

        public bool IsStageToDoor;
        public bool IsStageToBoss;
        public bool IsStageToMeetingPlace;
        public bool IsStagesToAirCraft;
        public bool IsDoorStageReward;
        public bool StopRiskLevelTimer;

        public bool UseAutoNextSceneTimer;
        public float AutoNextSceneWaitTime;

        public BattleTypes BattleType;
        public float BattleDelayTime;
        public float BattleDuration;
        public float WaveInervalTime;

        // Follow
        public float CameraSize;
        public bool UseCameraPlayerFollow;
        public Vector2 CameraOffset;
        public Vector2 CameraSmoothness;

        // Cinematic Offset
        public bool UseCinematicCameraOffset;
        public Vector2 CinematicOriginCameraOffset;
        public Vector2 CinematicTargetCameraOffset;
        public float CinematicCameraOffsetDuration;

        // Boundaries
        public bool UseCameraBoundaries;
        public bool UseTopBoundary;
        public float TopBoundary;
        public bool UseBottomBoundary;
        public float BottomBoundary;
        public bool UseLeftBoundary;
        public float LeftBoundary;
        public bool UseRightBoundary;
        public float RightBoundary;

        public bool HideTopHUD;
        public bool HideBottomHUD;
        public bool HideRightHUD;
        public bool ShowStageName;

        public CinematicInfo.CinematicTypes CinematicType;

        // common
        public bool UseStageEnterCinematic;
        public float CinematicDelayTime;
        public float CinematicTweenDuration;
        public float CinematicDuration;

        // camera
        public float CinematicStartAmount;
        public float CinematicTargetAmount;
        public float CinematicEndAmount;

        // hud
        public bool CinematicIsLinkedHUD;
        public HUDCanvas.AppearTypes CinematicHUDAppearType;
        public float CinematicFadeDuration;

        /// <summary>
        /// PortStageNames must not be null. The scan returns true at the first match and false when
        /// the array is empty.
        /// </summary>
        public bool ContainsPortStage(StageNames stageName)
        {
            for (int i = 0; i < this.PortStageNames.Length; ++i)
            {
                if (this.PortStageNames[i] == stageName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty array gives StageNames.None, and a single entry is returned without touching
        /// the random generator. Otherwise the int overload of Random.Range excludes its upper
        /// bound, so with three ports each index 0, 1 or 2 is equally likely.
        /// </summary>
        public StageNames PickPortStage()
        {
            if (this.PortStageNames.Length == 0)
            {
                return StageNames.None;
            }

            if (this.PortStageNames.Length == 1)
            {
                return this.PortStageNames[0];
            }

            return this.PortStageNames[UnityEngine.Random.Range(0, this.PortStageNames.Length)];
        }
    }
}
