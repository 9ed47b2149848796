/*
 * Runs one CinematicInfo at a time as a coroutine on this object and ties the HUD to it through
 * global events. PlayCinematics appends OnPlayCinematics to the cinematic's end callback, so a
 * cinematic that finishes clears m_currentCinematic by itself. StopCinematics cuts a cinematic
 * short and clears it directly.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.UI;

namespace ObmeRix.ProCamera
{
    public class Camera2DCinematicsPro : XBehaviour
    {
        public UICinematicsLetterBox CinematicsLetterBox;

        private CinematicInfo m_currentCinematic;

        public void PlayCinematics(CinematicInfo cinematicInfo)
        {
            // A call made while another cinematic is playing is ignored, not queued.
            if (m_currentCinematic == null)
            {
                m_currentCinematic = cinematicInfo;
                // This is added after the callbacks set by the CinematicInfo factory, so it runs
                // after them, for example after input is unlocked.
                m_currentCinematic.OnEndCallback += OnPlayCinematics;
                m_currentCinematic.PlayingCoroutine = StartCoroutine(cinematicInfo.ProceeCinematics(CinematicsLetterBox));

                if (m_currentCinematic.IsLinkedHUD)
                {
                    GlobalEvent.Send(GlobalEventType.UI_DISAPPEAR_HUD);
                }
            }
        }

        private void OnPlayCinematics()
        {
            if (m_currentCinematic != null)
            {
                // A cinematic whose AppearType is Disappear leaves the HUD hidden when it ends.
                if (m_currentCinematic.IsLinkedHUD && m_currentCinematic.AppearType != HUDCanvas.AppearTypes.Disappear)
                {
                    GlobalEvent.Send(GlobalEventType.UI_APPEAR_HUD);
                }

                m_currentCinematic = null;
            }
        }

        public void StopCinematics()
        {
            if (m_currentCinematic != null && m_currentCinematic.PlayingCoroutine != null)
            {
                // Stopping skips the rest of ProceeCinematics, including its end callback, so the
                // HUD is restored here instead when it is linked.
                StopCoroutine(m_currentCinematic.PlayingCoroutine);
                m_currentCinematic.PlayingCoroutine = null;

                if (m_currentCinematic.IsLinkedHUD)
                {
                    GlobalEvent.Send(GlobalEventType.UI_APPEAR_HUD);
                }

                m_currentCinematic = null;
            }
        }

        public void SetLetterBoxAmount(float amount)
        {
            CinematicsLetterBox.SetHeight(amount);
        }

        public void ResetLetterBoxAmount()
        {
            CinematicsLetterBox.ResetHeight();
        }
    }
}
