/*
 * Chooses a target for the owning Character from all matching characters in the world rather than
 * from a collider. It filters by the owner's target type and can optionally ignore air characters.
 * It rescans when a monster or boss spawns while the owner has no target, and when the current
 * target dies. Each rescan is deferred to the next frame.
 */
using UnityEngine;

namespace ObmeRix
{
    public class SummonDetectSystem : XBehaviour, IDetectSystem
    {
        public bool IsIgnoreAirCharacter;

        private Character owner;

        protected override void OnInit()
        {
            base.OnInit();

            owner = this.FindFirstParentCompnent<Character>();
        }

        /// <summary>
        /// Each handler registered here is removed again in UnregisterGlobalEvent, so both lists
        /// must stay in step.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<SID>.Register(GlobalEventType.MONSTER_CHARACTER_SPAWNED, OnMonsterCharacterSpawned);
            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_SPAWN, OnBossCharacterSpawned);
            GlobalEvent<MonsterCharacter>.Register(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<SID>.Unregister(GlobalEventType.MONSTER_CHARACTER_SPAWNED, OnMonsterCharacterSpawned);
            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_SPAWN, OnBossCharacterSpawned);
            GlobalEvent<MonsterCharacter>.Unregister(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
        }

        // 대상의 레이어를 설정
        public void InitializeAttack()
        {
        }

        // 값들을 초기화 (다른 작업이 필요할 경우만)
        public void ResetValues()
        {
        }

        /// <summary>
        /// Always reports active, because there is no collider to switch off.
        /// </summary>
        public bool CheckActive()
        {
            return true;
        }

        public void Lock()
        {
        }

        public void DoDetect()
        {
            var characters = CharacterManager.Instance.FindInWorld(owner.DataCharacter.TargetType, IsIgnoreAirCharacter);
            if (characters == null || characters.Count == 0)
            {
                return;
            }

            // A single result skips the sort. After sorting by distance from this position, the
            // first entry becomes the target.
            if (characters.Count > 1)
            {
                characters.SortByDistance(position);
            }
            owner.SetTargetVital(characters[0].MyVital);
        }

        private void OnMonsterCharacterSpawned(SID monsterSID)
        {
            if (owner.TargetVital == null)
            {
                CoroutineNextFrame(DoDetect);
            }
        }

        private void OnBossCharacterSpawned(BossCharacter bossCharacter)
        {
            OnMonsterCharacterSpawned(bossCharacter.SID);
        }

        private void OnMonsterCharacterDied(MonsterCharacter monster)
        {
            if (monster.MyVital == null)
            {
                return;
            }

            // Returns only when some other character is the current target. If the owner has no
            // target at all, the death still clears the target and triggers a rescan.
            if (owner.TargetVital != null && owner.TargetVital.SID != monster.MyVital.SID)
            {
                return;
            }

            owner.ResetTargetVital();
            CoroutineNextFrame(DoDetect);
        }
    }
}
