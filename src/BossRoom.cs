/*
 * Boss room variant in which starting the wave also enters the custom camera boundaries, and
 * marking the battle started also calls the start-battle callback. After the appear cinematic the
 * talk box opens, and closing it plays a zero-length HUD-linked disappear cinematic whose end
 * starts the battle. On the drone talk box path, closing runs a camera sequence that frames the
 * linked map object while it unlocks, waits, then returns to the player.
 */
using System.Collections;
using ObmeRix.Data;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class BossRoom : XBossRoom
    {
        public MapObject LinkedMapObject;
        public bool IsStartWaveOnBattle;

        public override BattleTypes BattleType => BattleTypes.Boss;

        #region Battle

        public override void StartWave()
        {
            base.StartWave();

            EnterBattleBoundaries();
        }

        public override void StartedBattle()
        {
            base.StartedBattle();

            CallStartBattleCallback();
        }
        #endregion

        #region Boss Died
        protected override void OpenTalkBoxOnBossSpawned()
        {
            UITalkBox.Instance.Open();
            // The plain assignments replace any callbacks left on the shared talk box from earlier
            // use; the += below has to come after them to survive.
            UITalkBox.Instance.OnOpenCallback = OnOpenTalkBox.Invoke;
            UITalkBox.Instance.OnCloseCallback = OnCloseTalkBox.Invoke;
            UITalkBox.Instance.OnCloseCallback += OnCloseTalkBoxOnBossSpawned;
        }

        protected override void OnCloseTalkBoxOnBossSpawned()
        {
            CinematicInfo cinematicInfo = CinematicInfo.DisappearCinematic();

            cinematicInfo.CinematicDuration = 0.0f;
            cinematicInfo.IsLinkedHUD = true;
            // StartedBattle runs when this cinematic ends, which is after the talk box has closed
            // and the camera has returned.
            cinematicInfo.OnEndCallback += StartedBattle;
            XMainCamera.Instance.PlayCinematic(cinematicInfo);
        }

        protected override void OnCloseTalkBoxWithDrone()
        {
            base.OnCloseTalkBoxWithDrone();
            StartCoroutine(ProcessChapter1CinematicTarget());
        }

        private IEnumerator ProcessChapter1CinematicTarget()
        {
            SetCinematicTargetToLinkedMapObject();
            PlayAnimationUnlockOfLinkedMapObject();

            // Fixed four-second hold on the map object before the camera goes back to the player.
            yield return new WaitForSeconds(4.0f);

            SetCinematicTargetToPlayer();
            PlayDisappearCinematic(false);
        }

        private void SetCinematicTargetToPlayer()
        {
            if (XMainCamera.Instance != null)
            {
                if (CharacterManager.playerCharacter != null)
                {
                    XMainCamera.Instance.SetCinematicTarget(CharacterManager.playerCharacter.transform);
                }
            }
        }

        private void SetCinematicTargetToLinkedMapObject()
        {
            if (XMainCamera.Instance != null)
            {
                if (LinkedMapObject != null)
                {
                    XMainCamera.Instance.SetCinematicTarget(LinkedMapObject.transform);
                }
            }
        }

        private void PlayAnimationUnlockOfLinkedMapObject()
        {
            if (LinkedMapObject != null)
            {
                LinkedMapObject.Unlock();
            }
        }
        #endregion
    }
}
