/*
 * Teleports the player through a chain of nearby enemies, using an XBlinkInfo loaded from the
 * blink asset named by BlinkName. TryBlink only confirms that a name and loaded info exist.
 * StartBlink searches the area for candidates, filters them by facing according to DetectType, and
 * orders them according to PriorityType; if any remain, it starts a coroutine that runs Count
 * rounds. Each round prunes candidates, picks the one at targetIndex, turns the player, spawns FX,
 * moves the player to the target plus Offset, applies the configured force velocity at frame end,
 * and then waits IntervalTime. The targetCharacters list and targetIndex are shared by all of
 * these steps.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Serializable settings for one blink kind: how to find targets, how many rounds to run, how
    /// to move, and which FX to spawn.
    /// </summary>
    [System.Serializable]
    public class XBlinkInfo
    {
        public BlinkNames Name;
        public DetectTypes DetectType;
        public DetectPriorityTypes PriorityType;
        public TargetSelections TargetSelection;
        /// <summary>
        /// Passed to FindInArea as the character-type filter for candidates.
        /// </summary>
        public CharacterTypes[] DetectCharacters;

        //---

        public int Count;
        public Vector3 Offset;

        public float Radius;
        public float CooldownTime;
        /// <summary>
        /// Seconds waited after each successful round.
        /// </summary>
        public float IntervalTime;

        public FVNames ForceVelocityName;

        public string FXName;
        public AttackMethods FXCoreAttackMethod;

        //--- Extra

        public string BlinkNameString;
        public string ForceVelocityNameString;

        //================================================================================
        // PUBLIC

        public XBlinkInfo Clone()
        {
            XBlinkInfo info = new XBlinkInfo()
            {
                Name = Name,
                DetectType = DetectType,
                PriorityType = PriorityType,
                TargetSelection = TargetSelection,
                DetectCharacters = DetectCharacters,
                Count = Count,
                Offset = Offset,
                Radius = Radius,
                CooldownTime = CooldownTime,
                IntervalTime = IntervalTime,
                ForceVelocityName = ForceVelocityName,
                FXName = FXName,
                FXCoreAttackMethod = FXCoreAttackMethod
            };
            return info;
        }
    }

    public class PlayerBlinkSystem : XBehaviour, IBlinkSystem
    {
        public PlayerCharacter Player;
        public BlinkNames BlinkName;
        public string BlinkNameString;

        //---

        //  캐싱용 변수
        private XBlinkInfo info;

        private List<Character> targetCharacters;
        private int targetIndex;
        private Vector3 targetDirection;

        //================================================================================
        // UNITY

        protected override void OnInit()
        {
            base.OnInit();

            targetCharacters = new List<Character>();

            if (Player == null)
            {
                // Falls back to the first PlayerCharacter found among the parents.
                Player = this.FindFirstParentCompnent<PlayerCharacter>();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The asset is loaded at Start, after OnInit has set up the list and Player.
            LoadAssetData();
        }

        //================================================================================
        // PUBLIC

        private void LoadAssetData()
        {
            var data = AssetManager.GetBlinkAsset(BlinkName);
            if (data != null)
            {
                this.info = data.Info;
            }
            else
            {
                Log.Error("순간이동 에셋을 찾을 수 없습니다. {0}", BlinkName);
            }
        }

        public void ChangeBlink(BlinkNames blinkName)
        {
            BlinkName = blinkName;
            LoadAssetData();
        }

        /// <summary>
        /// Only the configuration is checked here. There is no cooldown, target or state check.
        /// </summary>
        public bool TryBlink()
        {
            if (BlinkName == BlinkNames.None)
            {
                return false;
            }

            if (info == null || info.Name == BlinkNames.None)
            {
                return false;
            }

            return true;
        }

        public void StartBlink()
        {
            DetectNearbyEnemy();

            // The coroutine starts only when filtering leaves at least one candidate.
            if (targetCharacters.Count != 0)
            {
                StartContinuousBlink();
            }
        }

        public void DetectNearbyEnemy()
        {
            // The search result replaces the list, so candidates from an earlier call are
            // discarded.
            targetCharacters = CharacterManager.Instance.FindInArea(this.position, info.Radius, info.DetectCharacters);
            if (targetCharacters == null || targetCharacters.Count == 0)
            {
                // 후보자가 없습니다.
                targetDirection = Vector3.zero;
                return;
            }

            SortCandidatesByDetectType();
            SortCandidateByPriority();
        }

        //  탐지 유형으로 후보를 분류 합니다.
        private void SortCandidatesByDetectType()
        {
            Character character = null;
            var candidateList = new List<Character>();

            for (int i = 0; i < targetCharacters.Count; i++)
            {
                character = targetCharacters[i];
                switch (info.DetectType)
                {
                    case DetectTypes.Forward:
                        // Facing is judged from the x position of the candidate's vital, not from
                        // the character's own position.
                        if (CheckDetectFace(character.MyVital.position.x))
                        {
                            candidateList.Add(character);
                        }
                        break;

                    case DetectTypes.Backward:
                        if (!CheckDetectFace(character.MyVital.position.x))
                        {
                            candidateList.Add(character);
                        }
                        break;

                    case DetectTypes.All:
                        candidateList.Add(character);
                        break;

                    default:
                        Log.Error("타겟 캐릭터를 설정하지 않습니다. 탐지 타입을 설정하지 않았습니다.");
                        break;
                }
            }

            targetCharacters = candidateList;
        }

        //  우선 순위 탐색으로 후보자 순위를 결정합니다.
        private void SortCandidateByPriority()
        {
            if (targetCharacters.Count <= 1)
            {
                return;
            }

            // RemainingHealthAndDistance has no case here; it is ordered each round during
            // pruning. None keeps the order returned by FindInArea.
            switch (info.PriorityType)
            {
                case DetectPriorityTypes.None:
                    break;

                case DetectPriorityTypes.Distance:
                    targetCharacters.SortByDistance(this.position);
                    break;

                case DetectPriorityTypes.CharacterType:
                    targetCharacters.SortMonsterByCharacterType();
                    break;

                case DetectPriorityTypes.RemainingVital:
                    targetCharacters.SortMonsterByRemainingHealth();
                    break;
            }
        }

        /// <summary>
        /// Returns true when the target is on the side the player faces, or at the same x. For
        /// example, facing right at x=0, a target at x=3 is true and one at x=−1 is false.
        /// </summary>
        private bool CheckDetectFace(float targetPositionX)
        {
            if (Player.FacingRight && Player.position.x > targetPositionX)
            {
                return false;
            }
            else if (!Player.FacingRight && Player.position.x < targetPositionX)
            {
                return false;
            }

            return true;
        }

        //================================================================================
        // PRIVTE

        public void StartContinuousBlink()
        {
            StartCoroutine(ProcessContinuousBlink());
        }

        private IEnumerator ProcessContinuousBlink()
        {
            // The index is reset on every run. A round that finds no target is skipped
            // immediately, without any wait.
            targetIndex = 0;
            for (int i = 0; i < info.Count; i++)
            {
                var blinkTarget = GetTargetCharacter();
                if (blinkTarget == null)
                {
                    continue;
                }

                SetTargetDirection(blinkTarget);
                SpawnBlinkFX(blinkTarget);
                Blink(blinkTarget);
                // The force velocity is applied only after the frame with the move has finished.
                yield return new WaitForEndOfFrame();
                BlinkEndForceVelocity(blinkTarget);
                yield return new WaitForSeconds(info.IntervalTime);
                // A target that can still be damaged is passed over next round. One that cannot is
                // pruned next round, so the unchanged index then points at the following
                // candidate.
                if (blinkTarget.MyVital.CheckDamagable())
                {
                    targetIndex = Mathf.Max(targetIndex + 1, 0);
                }
            }
        }

        private void SetTargetDirection(Character targetCharacter)
        {
            if (targetCharacter != null)
            {
                targetDirection = targetCharacter.position - Player.position;
                // The player is flipped to face right when the target lies to the right.
                Player.ForceSetFlip(targetDirection.x > 0);
            }
            else
            {
                targetDirection = Vector3.zero;
            }
        }

        public void SpawnBlinkFX(Character targetCharacter)
        {
            if (string.IsNullOrEmpty(info.FXName))
            {
                return;
            }

            // If a core type is found, the VFX name becomes FXName, an underscore, then the core
            // name in lower case. Otherwise the plain FXName is used.
            var attackMethod = GameApp.data.core.FindCoreType(info.FXCoreAttackMethod);

            AutoDespawn spawnEffect = null;
            if (attackMethod != CoreTypes.None)
            {
                var vfxName = string.Format("{0}_{1}", info.FXName, attackMethod.ToString().ToLower());
                spawnEffect = ResourceManager.SpawnVFX(vfxName, targetCharacter.position, Player.FacingRight);
            }
            else
            {
                spawnEffect = ResourceManager.SpawnVFX(info.FXName, targetCharacter.position, Player.FacingRight);
            }

            if (spawnEffect != null)
            {
                spawnEffect.SetDirection(Player.FacingRight);
                // Uses the direction that SetTargetDirection computed just before this call.
                spawnEffect.Rotate(targetDirection);
            }
        }

        public void Blink(Character targetCharacter)
        {
            if (targetCharacter != null)
            {
                // The direction is taken before the move, so the later force velocity points along
                // the approach path.
                targetDirection = targetCharacter.position - Player.position;
                Player.position = targetCharacter.position + info.Offset;
            }
            else
            {
                targetDirection = Vector3.zero;
            }
        }

        public void BlinkEndForceVelocity(Character targetCharacter)
        {
            // With ForceVelocityName set to None, no force is applied after the blink.
            if (info.ForceVelocityName != FVNames.None)
            {
                var forceVelocityInfo = new FVInfo();
                forceVelocityInfo.SetDirection(targetDirection);

                DebugEx.DrawRay(this.position, targetDirection, Color.cyan, 2f);

                forceVelocityInfo.SetUp(info.ForceVelocityName, Player, targetCharacter);
                Player.physicsController.SetForceVelocity(forceVelocityInfo);
            }
        }

        private Character GetTargetCharacter()
        {
            RemoveTargetNonDamageable();

            if (info.PriorityType == DetectPriorityTypes.RemainingHealthAndDistance)
            {
                RemoveTargetWithMoreVitalThanMinVital();
            }

            Character target = null;
            // When the index runs past the end, selection wraps to the first candidate. For
            // example, with 2 candidates and index 2, candidate 0 is chosen and the index is reset
            // to 0.
            if (targetCharacters.Count > targetIndex)
            {
                target = targetCharacters[targetIndex];
            }
            else if (targetCharacters.Count > 0)
            {
                targetIndex = 0;
                target = targetCharacters[0];
            }

            return target;
        }

        /// <summary>
        /// Removes candidates that cannot be damaged, restarting the scan after each RemoveAt
        /// because removal shifts the indices. It stops when a full pass removes nothing, which is
        /// when the local counter reaches Count. With RemainingHealthAndDistance it also drops
        /// anyone whose health plus barrier exceeds that of the first damageable candidate, then
        /// sorts by distance. For example, vitals [50 undamageable, 30, 40, 20] give a threshold of
        /// 30 and leave [30, 20].
        /// </summary>
        private void RemoveTargetNonDamageable()
        {
            //  공격 가능한 대상을 찾습니다.
            int targetIndex = 0;
            float firstVital = 0f;

            if (info.PriorityType == DetectPriorityTypes.RemainingHealthAndDistance)
            {
                var firstTarget = targetCharacters.Find(c => c.MyVital.CheckDamagable());
                if (firstTarget != null)
                {
                    var firstCombatable = firstTarget.MyVital;
                    firstVital = firstCombatable.CurrentHealth + firstCombatable.CurrentBarrier;
                }
            }

            while (targetIndex < targetCharacters.Count)
            {
                targetIndex = 0;
                for (int i = 0; i < targetCharacters.Count; i++)
                {
                    //  탐색중인 타겟이 피해를 입을 수 없는 대상이면 후보자에서 제거합니다.
                    if (targetCharacters[i].MyVital.CheckDamagable() == false)
                    {
                        targetCharacters.RemoveAt(i);
                        break;
                    }

                    //  첫번째 공격 대상보다 체력이 많은 대상을 목록에서 제거합니다.
                    if (info.PriorityType == DetectPriorityTypes.RemainingHealthAndDistance)
                    {
                        var vital = targetCharacters[i].MyVital;
                        var vitalCurrent = vital.CurrentHealth + vital.CurrentBarrier;
                        if (firstVital < vitalCurrent)
                        {
                            targetCharacters.RemoveAt(i);
                            break;
                        }
                    }

                    targetIndex += 1;
                }
            }

            if (info.PriorityType == DetectPriorityTypes.RemainingHealthAndDistance)
            {
                targetCharacters.SortByDistance(this.position);
            }
        }

        /// <summary>
        /// The threshold here is the health plus barrier of the first entry, which is the nearest
        /// one after the previous distance sort. Anyone tougher than it is removed. For example,
        /// [20 near, 30 far] becomes [20]. This local targetIndex is only a pass counter and is
        /// separate from the field.
        /// </summary>
        private void RemoveTargetWithMoreVitalThanMinVital()
        {
            //  공격 가능한 대상을 찾습니다.
            int targetIndex = 0;
            float firstVital = 0f;

            if (targetCharacters.Count > 0)
            {
                var firstCombatable = targetCharacters[0].MyVital;
                firstVital = firstCombatable.CurrentHealth + firstCombatable.CurrentBarrier;
            }

            while (targetIndex < targetCharacters.Count)
            {
                targetIndex = 0;
                for (int i = 0; i < targetCharacters.Count; i++)
                {
                    //  첫번째 공격 대상보다 체력이 많은 대상을 목록에서 제거합니다.
                    var vital = targetCharacters[i].MyVital;
                    var vitalCurrent = vital.CurrentHealth + vital.CurrentBarrier;
                    if (firstVital < vitalCurrent)
                    {
                        targetCharacters.RemoveAt(i);
                        break;
                    }

                    targetIndex += 1;
                }
            }
            targetCharacters.SortByDistance(this.position);
        }
    }
}
