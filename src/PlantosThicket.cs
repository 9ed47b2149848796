/*
 * A thicket map object tied to a boss fight. Spawning plays the thicket and flower-bud animations.
 * Operating starts the child character spawners and disables the buds. When a flower dies, the
 * buds return if every spawner's TrySpawn succeeds. When a boss character dies, the thicket
 * despawns, the buds are disabled and Nova is activated. After that, Spawn, Operate and flower
 * handling are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    public class PlantosThicket : MapObject {
        public Animator ThicketAnimator;
        public Animator FlowerBudAnimator1;
        public Animator FlowerBudAnimator2;
        public StageNova Nova;

        /// <summary>
        /// Collected once in OnInit from child objects. SpawnFlowers and OnDiedFlowers loop over
        /// this array.
        /// </summary>
        CharacterSpawnerInCharacter[] spawners;

        /// <summary>
        /// Tracks whether the buds are shown, so OnDiedFlowers replays their spawn only while they
        /// are disabled.
        /// </summary>
        bool m_isSpawnedFlowerBuds = false;
        /// <summary>
        /// Set by the boss death event and not cleared anywhere in this class. It blocks Spawn,
        /// Operate and the flower respawn logic.
        /// </summary>
        bool m_isDiedPlantos = false;
        protected override void OnInit() {
            base.OnInit();

            spawners = GetComponentsInChildren<CharacterSpawnerInCharacter>();
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }

        #region Spawn

        public override void Spawn() {
            if (!m_isDiedPlantos) {
                base.Spawn();
                AnimationSpawnThicket();
                AnimationSpawnFlowerBuds();
            }
        }

        #endregion Spawn

        #region Operate
        public override void Operate() {
            if (!m_isDiedPlantos) {
                base.Operate();
                SpawnFlowers();
                DisableFlowerBuds();
            }

        }
        #endregion Operate

        /// <summary>
        /// The bossCharacter argument is not checked, so any boss death that reaches this event
        /// ends the thicket.
        /// </summary>
        public void OnBossCharacterDied(BossCharacter bossCharacter) {
            m_isDiedPlantos = true;

            AnimationDespawnThicket();

            DisableFlowerBuds();

            if (Nova != null) {
                Nova.Activate();
            }
        }

        private void SpawnFlowers() {
            if (spawners != null) {
                for (int i = 0; i < spawners.Length; i++) {
                    spawners[i].StartSpawn();
                    // A new die callback is registered each time this runs, which is once per
                    // Operate call.
                    spawners[i].RegisterOnDieCharacterEvent(new UnityAction(OnDiedFlowers));
                }
            }
        }

        private void AnimationSpawnThicket() {
            if (ThicketAnimator != null) {
                ThicketAnimator.UpdateAnimatorTriggerIfExists("Spawn");
            }
        }

        private void AnimationDespawnThicket() {
            if (ThicketAnimator != null) {
                ThicketAnimator.UpdateAnimatorTriggerIfExists("Despawn");
            }
        }

        private void AnimationSpawnFlowerBuds() {
            m_isSpawnedFlowerBuds = true;
            if (FlowerBudAnimator1 != null) {
                FlowerBudAnimator1.Play("Spawn");
            }
            if (FlowerBudAnimator2 != null) {
                FlowerBudAnimator2.Play("Spawn");
            }
        }

        private void DisableFlowerBuds() {
            m_isSpawnedFlowerBuds = false;
            if (FlowerBudAnimator1 != null) {
                FlowerBudAnimator1.Play("Disable");
            }
            if (FlowerBudAnimator2 != null) {
                FlowerBudAnimator2.Play("Disable");
            }
        }

        /// <summary>
        /// Stops at the first spawner whose TrySpawn returns false, leaving later spawners untried
        /// and the buds unchanged. The buds respawn only when every spawner returns true, or when
        /// there are no spawners.
        /// </summary>
        private void OnDiedFlowers() {
            if (!m_isDiedPlantos) {
                if (spawners != null) {
                    for (int i = 0; i < spawners.Length; i++) {
                        if (!spawners[i].TrySpawn()) {
                            return;
                        }
                    }
                }

                if (!m_isSpawnedFlowerBuds) {
                    AnimationSpawnFlowerBuds();
                }
            }
        }

    }
}
