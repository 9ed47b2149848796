/*
 * Keeps the ProCamera2D on this GameObject following the player. The player-spawned global event
 * replaces all camera targets with the player, and the despawned event drops every target. The
 * public Follow and Unfollow methods let other code add or remove targets directly. OnInit must
 * run before any of them, because it fetches the camera component.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.Data;

namespace ObmeRix.ProCamera
{
    public class CameraFollowPro : XBehaviour
    {
        protected ProCamera2D m_proCamera2D;

        #region Initialize

        protected override void OnInit()
        {
            base.OnInit();

            m_proCamera2D = GetComponent<ProCamera2D>();
        }

        #endregion Initialize

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DESPAWNED, OnPlayerCharacterDespawned);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DESPAWNED, OnPlayerCharacterDespawned);
        }



        private void OnPlayerCharacterSpawned()
        {
            PlayerFollow();
        }

        private void OnPlayerCharacterDespawned()
        {
            Unfollow();
        }

        public void PlayerFollow()
        {
            StageAsset stage = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
            // Only stages whose data enables player follow change the targets. On other stages, or
            // when no stage asset is found, the current targets stay as they are.
            if (stage != null && stage.Data.UseCameraPlayerFollow == true)
            {
                // Clears first so the player becomes the only target; when no player character
                // exists, the list is left empty.
                m_proCamera2D.RemoveAllCameraTargets();
                if (CharacterManager.playerCharacter != null)
                {
                    // Influence 1 on both axes and a duration of 0 make the player a full-weight
                    // target at once.
                    m_proCamera2D.AddCameraTarget(CharacterManager.playerCharacter.transform, 1f, 1f, 0);
                }
            }
        }

        public void Follow(Transform target)
        {
            // Adds alongside the existing targets rather than replacing them.
            m_proCamera2D.AddCameraTarget(target, 1f, 1f, 0);
        }

        public void Unfollow()
        {
            m_proCamera2D.RemoveAllCameraTargets();
        }

        public void Unfollow(Transform target)
        {
            m_proCamera2D.RemoveCameraTarget(target);
        }
    }
}
