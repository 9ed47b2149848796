/*
 * Drives a child CharacterSpawnerInCharacter as an attack. On Activate, a Single hit type spawns
 * once through Apply, while a Continuous hit type runs a coroutine that calls Apply at intervals
 * until its duration runs out. OnInit finds the spawner once, and Initialize hands it the
 * characters from the hitmark data. Release and OnDisabled both stop the running loop, and only
 * one loop handle is held at a time in continuousCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class AttackSpawnEntity : AttackEntity
    {
        private CharacterSpawnerInCharacter spawner;

        private Coroutine continuousCoroutine;

        protected override void OnInit()
        {
            base.OnInit();

            spawner = GetComponentInChildren<CharacterSpawnerInCharacter>();
        }

        public override void Release()
        {
            base.Release();

            StopContinuousApply();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            StopContinuousApply();
        }

        public override void Initialize()
        {
            base.Initialize();

            // 스폰 캐릭터를 초기화한다.
            if (m_hitmarkData != null)
            {
                SetSpawnCharacter(m_hitmarkData.CharacterName);
            }
        }

        /// <summary>
        /// 공격을 활성화합니다.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            switch (m_hitmarkData.HitType)
            {
                case AttackHitTypes.Single:
                    Apply();
                    break;

                case AttackHitTypes.Continuous:
                    StartContinuousApply(DataHitmark.Duration);
                    break;
            }
        }

		/// <summary>
		/// 공격 가능 여부를 확인합니다
		/// </summary>
		public override bool CheckAttackable()
        {
            if (base.CheckAttackable() == false)
            {
                return false;
            }

            // The spawner is dereferenced directly here, so OnInit must have found one before
            // CheckAttackable is called. The check fails when the spawner refuses the spawn.
            if (spawner.TrySpawn() == false)
            {
                return false;
            }

            return true;
        }

        public override bool Apply()
        {
            base.Apply();

            // When there is no spawner, Apply returns false and skips OnApply, even though
            // base.Apply has already run.
            if (spawner != null)
            {
                spawner.StartSpawn();

                OnApply();
                return true;
            }

            return false;
        }

        public override bool Execute()
        {
            return Apply();
        }


        #region Continuous Attack

        // 독립체 스폰 홀딩을 시작합니다.
        private void StartContinuousApply(float duration)
        {
            // A zero duration is rejected with an error. A negative duration passes this check,
            // and the loop below then repeats until it is stopped, because its time checks act
            // only when duration is positive.
            if (Mathf.Approximately(0f, duration))
            {
                Log.Error("Failed to start hitmark continuous apply. duration is zero. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            // A second start while a loop handle is still held logs an error and keeps the
            // existing loop.
            if (continuousCoroutine == null)
            {
                float intervalTime = GetInterval(duration);
                continuousCoroutine = StartCoroutine(ProcessContinuousApply(duration, intervalTime));
            }
            else
            {
                Log.Error("Failed to start hitmark continuous apply. m_continuousCoroutine is not null. {0}", LogString.ToLogString(HitmarkName));
            }
        }

        // 독립체 스폰 홀딩을 종료합니다.
        private void StopContinuousApply()
        {
            if (continuousCoroutine != null)
            {
                StopCoroutine(continuousCoroutine);
                continuousCoroutine = null;
            }
        }

        protected IEnumerator ProcessContinuousApply(float duration, float intervalTime)
        {
            WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
            WaitForSeconds waitInterval = new WaitForSeconds(intervalTime);

            // One end-of-frame wait comes before the first pass. Trace with duration 3 and
            // interval 1: spawns happen at elapsed 0, 1 and 2, and after each one elapsed grows by
            // 1. When elapsed reaches 3, the top check deactivates the loop and ends it.
            yield return waitFrame;

            float elapsedTime = 0f;
            bool whileCondition = true;

            while (whileCondition)
            {

                // If the handle has been cleared, the loop deactivates the attack and ends at the
                // next pass.
                if (continuousCoroutine == null)
                {
                    Deactivate();
                    continuousCoroutine = null;
                    yield break;
                }

                if (duration > 0f && duration <= elapsedTime)
                {
                    Deactivate();
                    continuousCoroutine = null;
                    yield break;
                }

                // 간격 데미지 색인을 리셋한다.
                ResetIntervalDamageIndex();

                // 한 프레임 쉬고, 무한 루프는 안됨.
                yield return waitFrame;

                Apply();

                yield return waitInterval;

                if (duration > 0)
                {
                    if (duration > elapsedTime)
                    {
                        elapsedTime += intervalTime;
                    }
                    else
                    {
                        Deactivate();
                        continuousCoroutine = null;
                        yield break;
                    }
                }
            }
        }
        #endregion

        #region Spawn Monster

        /// <summary>
        /// The guards read the hitmark data's own CharacterName, not the argument. Nothing is set
        /// when that array is null, empty, or starts with None. Otherwise the spawner receives
        /// characterNames.
        /// </summary>
        public void SetSpawnCharacter(CharacterNames[] characterNames)
        {
            if (m_hitmarkData.CharacterName == null)
            {
                return;
            }

            if (m_hitmarkData.CharacterName.Length == 0)
            {
                return;
            }

            if (m_hitmarkData.CharacterName[0] == CharacterNames.None)
            {
                return;
            }

            if (spawner != null)
            {
                spawner.SetMonsters(characterNames);
            }
        }
		#endregion
    }
}
