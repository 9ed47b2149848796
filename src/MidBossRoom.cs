/*
 * Mid-boss room variant that enters the custom camera boundaries and calls the start-battle
 * callback as soon as its wave starts, and marks the battle started when the talk box closes.
 */
using ObmeRix.Data;
using ObmeRix.ProCamera;
using ObmeRix.UI;

namespace ObmeRix
{
    public class MidBossRoom : XBossRoom
    {
        public override BattleTypes BattleType => BattleTypes.MidBoss;

        #region Battle

        public override void StartWave()
        {
            base.StartWave();

            EnterBattleBoundaries();

            CallStartBattleCallback();
        }
        #endregion

        #region Boss Died

        protected override void OpenTalkBoxOnBossSpawned()
        {
            UITalkBox.Instance.Open();
            UITalkBox.Instance.OnOpenCallback = OnOpenTalkBox.Invoke;
            UITalkBox.Instance.OnCloseCallback = OnCloseTalkBox.Invoke;
            UITalkBox.Instance.OnCloseCallback += OnCloseTalkBoxOnBossSpawned;
            // Added after the cinematic handler, so StartedBattle runs right after the cinematic
            // is requested rather than at its end.
            UITalkBox.Instance.OnCloseCallback += StartedBattle;
        }

        protected override void OnCloseTalkBoxOnBossSpawned()
        {
            CinematicInfo cinematicInfo = CinematicInfo.DisappearCinematic();
            cinematicInfo.CinematicDuration = 0.0f;
            cinematicInfo.IsLinkedHUD = true;
            cinematicInfo.AppearType = HUDCanvas.AppearTypes.Appear;
            XMainCamera.Instance.PlayCinematic(cinematicInfo);
        }
        #endregion
    }
}
