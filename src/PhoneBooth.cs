/*
 * NPC whose talk and talk icon are available only once Sophia's affinity is above 0. Talking does
 * not open a talk box: it opens ManholeCover, hides the icons and, after a three second wait with
 * input locked, sends a command to move to the SophiaLaboratory stage. Operating spawns HonkCar
 * once per operated cycle.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class PhoneBooth : NPC
    {
        public MapObject HonkCar;
        public MapObject ManholeCover;

        /// <summary>
        /// Sets the talk title after the base spawn logic each time the player spawns.
        /// </summary>
        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();
            SetTalkInteractionTitle();
        }

        /// <summary>
        /// Base Operate sets m_isOperated, so this guard keeps HonkCar from spawning again until
        /// the flag is cleared.
        /// </summary>
        public override void Operate()
        {
            if (m_isOperated == false)
            {
                base.Operate();

                if (HonkCar != null)
                {
                    HonkCar.Spawn();
                }

                DespawnInteraction();
                DespawnTalkInteraction();
            }
        }

        protected override void SetTalkInteractionTitle()
        {
            if (Sensor != null)
            {
                Sensor.SetTalkInteractionTitle("Interaction_CallSophia");
            }
        }

        /// <summary>
        /// Does not call SetupTalkBox, so UITalkBox is never configured for this NPC. Example:
        /// Sophia affinity 1, unlocked, UseTalk on gives true; affinity 0 gives false regardless.
        /// </summary>
        public override bool TryTalk()
        {
            // 과학자와 교감도가 0보다 크면 대화창을 통해 대화할 수 있음.
            if (GameApp.data.affinity.FindAffinity(NpcNames.Sophia) > 0)
            {
                if (m_isLocked)
                {
                    return false;
                }

                if (UseTalk == false)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces the base talk entirely: no IsStartTalk, camera process or talk box. Nothing
        /// happens when ManholeCover is unset.
        /// </summary>
        public override void Talk()
        {
            if (ManholeCover != null)
            {
                // 맨홀 뚜껑이 열리는 건 보여주고.
                ManholeCover.Operate();

                // 상호작용 아이콘을 사라지게 하고.
                DespawnInteraction();
                DespawnTalkInteraction();

                // (몇 초간 대기)
                StartCoroutine(ProcessMoveToSophiaLaboratory());
            }
        }
        
        /// <summary>
        /// 과학자와 교감도가 0보다 크면 대화 상호작용 아이콘을 표시.
        /// </summary>        
        public override bool TrySpawnTalkInteraction()
        {
            if (GameApp.data.affinity.FindAffinity(NpcNames.Sophia) > 0)
            {
                // The base check requires UseTalk and then calls this class's TryTalk.
                if (base.TrySpawnTalkInteraction())
                {
                    return true;
                }
            }

            return false;
        }

        private IEnumerator ProcessMoveToSophiaLaboratory()
        {
            // Input stays locked during the wait; the coroutine does not unlock it.
            GameOption.LockCharacterInput();

            yield return new WaitForSeconds(3.0f);

            MoveToSophiaLaboratory();
        }

        private void MoveToSophiaLaboratory()
        {
            // The stage is sent as its integer value through the global event.
            int stage_Sophia = BitConvert.Enum32ToInt<StageNames>(StageNames.SophiaLaboratory);

            GlobalEvent<int>.Send(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, stage_Sophia);
        }
    }
}
