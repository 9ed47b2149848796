/*
 * Plays a named ProCamera2DShake preset on request, unless the camera-shake setting is off, and
 * uses isShake to track whether a shake is running. Each call stops a running shake before
 * starting the new one, and the completion callback clears the flag.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

namespace ObmeRix.ProCamera
{
    public class CameraShakePro : XBehaviour
    {
        /// <summary>
        /// Enum names are passed to ProCamera2DShake as strings, so each member must match a shake
        /// preset name. Each group starts at an explicit value and counts up from it, for example
        /// BossVerticalAttack is 101 and ElectraThunderShake is 1001.
        /// </summary>
        public enum ShakeNames
        {
            // Player 1
            PlayerCharacterDamagedShake = 0,
            PlayerCharacterDiedShake,
            PlayerCharacterSpawnedShake,
            PlayerCharacterParrying,
            PlayerCharacterDiveAttack,
            KillReceiveGauntlet,
            KillOverdriveShake,
            KillWakeUpInHankRoom,

            // Boss 100
            BossHorizontalAttack = 100,
            BossVerticalAttack,
            BossHorizontalPowerAttack,
            BossVerticalPowerAttack,

            // 보스가 아닌 몬스터
            Explosion = 200,

            // 그밖에 부수작용들
            GetCore = 300,

            // Monsters 1000
            Monster = 1000,
            ElectraThunderShake,
            ElectraBigThunderShake,
        }

        protected ProCamera2D m_proCamera2D;
        protected ProCamera2DShake m_proCamera2DShake;

        protected bool isShake = false;

        #region Initialize

        protected override void OnInit()
        {
            base.OnInit();

            m_proCamera2D = GetComponent<ProCamera2D>();
            m_proCamera2DShake = GetComponent<ProCamera2DShake>();
        }

        #endregion Initialize

        public void Shake(ShakeNames shakeName)
        {
            if (GameApp.data.setting.CameraShake == false)
            {
                return;
            }

            if (isShake == true)
            {
                // A new shake always replaces the current one rather than waiting for it to
                // finish.
                m_proCamera2DShake.StopShaking();
                isShake = false;
            }

            if (isShake == false)
            {
                isShake = true;
                m_proCamera2DShake.Shake(shakeName.ToString());
                // Set after Shake is called, replacing the handler left by any earlier call.
                m_proCamera2DShake.OnShakeCompleted = () =>
                {
                    isShake = false;
                };
            }
        }
    }
}
