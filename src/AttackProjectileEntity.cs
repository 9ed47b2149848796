/*
 * Turns one hitmark's projectile data into projectiles that are actually spawned. Initialize loads
 * a cloned ProjectileData, works out the extra launch rounds and extra projectiles per round, and
 * sizes the chain projectile list. Each Activate or Execute runs Apply, which goes through fixed
 * steps: check the hitmark, refresh the chains, choose targets, choose a motion type, build
 * directions, pick a position group, then launch as Single, Continuous or BuckShot. Every
 * projectile passes TrySpawnProjectile (prefab, owner death, ammo) and SpawnProjectile, and
 * OnSpawnProjectile then sets its position, homing target, angle and motion. Later steps read
 * fields that earlier steps overwrite, so the steps must run in this order.
 */
namespace ObmeRix
{
    /// <summary>
    /// Reads and fills Owner, DataHitmark, m_hitmarkData, TargetVital, TargetVitals,
    /// ChainProjectiles, Level and HitmarkName. None of these is declared in this class, which is
    /// not partial, so they come from AttackEntity.
    /// </summary>
    public class AttackProjectileEntity : AttackEntity
    {
        /// <summary>
        /// Clone found by DataHitmark.ProjectileName in LoadProjectileData. It stays null when that
        /// name is None or the lookup fails. It supplies the base counts and the detection, motion,
        /// spawn-offset and angle settings for every launch.
        /// </summary>
        private ObmeRix.Data.ProjectileData projectileData;

        /// <summary>
        /// Extra launch rounds added on top of projectileData.Times. SetAddtionalTimes rebuilds it
        /// from zero on Initialize, on SetLevel and on a matching stat event.
        /// </summary>
        private int m_addtionalTimes;
        /// <summary>
        /// Extra projectiles per round added on top of projectileData.CountAtTime.
        /// SetAddtionalCountAtTime rebuilds it from zero at the same three points as the round
        /// count.
        /// </summary>
        private int m_addtionalCountAtTime;

        /// <summary>
        /// Public and assigned outside this class. It is read only when it is not null:
        /// ShuffleReservedPositionGroup shuffles every group and PickPositionGroup picks one group
        /// for each launch.
        /// </summary>
        public PositionGroups m_reservedPositionGroups;
        /// <summary>
        /// The group chosen for the current launch. It decides whether reserved positions are
        /// built, whether they are local or world positions, and which axis LinearCardinalToTarget
        /// fires along.
        /// </summary>
        public PositionGroup m_reservedPositionGroup;

        /// <summary>
        /// Spawn points built ahead of time by SetSpawnPositions and read by spawn index. When an
        /// index is past the end, SpawnedProjectileSetPosition calculates the point with
        /// GetSpawnPosition instead.
        /// </summary>
        public System.Collections.Generic.List<UnityEngine.Vector3> m_reservedPositions =
            new System.Collections.Generic.List<UnityEngine.Vector3>();

        /// <summary>
        /// Holds projectiles only when projectileData.IsLinkedToOwner is set, so that Release can
        /// despawn them. Each one removes itself through its despawn callback.
        /// </summary>
        private System.Collections.Generic.List<Projectile> m_spawnedProjectiles =
            new System.Collections.Generic.List<Projectile>();

        /// <summary>
        /// Working list for detection. It is cleared, filled from the detect area, filtered by
        /// facing and by owner, and sorted by priority before targets are taken from it.
        /// </summary>
        private System.Collections.Generic.List<Vital> m_targetCandidates = new System.Collections.Generic.List<Vital>();

        /// <summary>
        /// Launch directions, normally one per target index. UpdateDirectionWithMotion rebuilds the
        /// list on each Apply. Angle setup for Linear and the LinearCardinalToTarget step can
        /// overwrite it later, and GetDirectionToTarget reads it for each projectile.
        /// </summary>
        private System.Collections.Generic.List<UnityEngine.Vector2> directionsToTarget =
            new System.Collections.Generic.List<UnityEngine.Vector2>();

        /// <summary>
        /// Motion chosen by UpdateMotion on each Apply. It decides which direction rules run and
        /// which motion setter each projectile gets, and it is also passed to the prefab.
        /// </summary>
        private ProjectileMotionTypes m_motionType;

        /// <summary>
        /// Target position relative to this entity, taken just before launch. It is Vector3.zero
        /// when there is no target.
        /// </summary>
        private UnityEngine.Vector3 m_targetPositionAtLaunch;


        /// <summary>
        /// Subscribes to the two projectile stat events so the extra counts are recalculated when
        /// the owner's stats change. The handlers ignore events meant for other hitmarks.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent<HitmarkNames>.Register(GlobalEventType.PROJECTILE_STAT_TIMES_UPDATE,
                new GlobalCallback<HitmarkNames>(OnProjectileTimesStatUpdated));
            GlobalEvent<HitmarkNames>.Register(GlobalEventType.PROJECTILE_STAT_COUNT_AT_TIME_UPDATE,
                new GlobalCallback<HitmarkNames>(OnProjectileCoutAtTimeStatUpdated));
        }

        /// <summary>
        /// Mirrors RegisterGlobalEvent: the same two event types with callbacks built from the same
        /// handler methods.
        /// </summary>
        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent<HitmarkNames>.Unregister(GlobalEventType.PROJECTILE_STAT_TIMES_UPDATE,
                new GlobalCallback<HitmarkNames>(OnProjectileTimesStatUpdated));
            GlobalEvent<HitmarkNames>.Unregister(GlobalEventType.PROJECTILE_STAT_COUNT_AT_TIME_UPDATE,
                new GlobalCallback<HitmarkNames>(OnProjectileCoutAtTimeStatUpdated));
        }

        /// <summary>
        /// Every entity that is listening gets the event, so the name check makes sure only the
        /// entity owning this hitmark recalculates.
        /// </summary>
        private void OnProjectileTimesStatUpdated(HitmarkNames hitmarkName)
        {
            if (HitmarkName == hitmarkName)
            {
                SetAddtionalTimes();
            }
        }

        private void OnProjectileCoutAtTimeStatUpdated(HitmarkNames hitmarkName)
        {
            if (HitmarkName == hitmarkName)
            {
                SetAddtionalCountAtTime();
            }
        }

        /// <summary>
        /// Resets to zero and adds the skill stat if the hitmark uses a skill attack method. It
        /// then adds per-level entries and finally applies a projectile-specific stat. Some
        /// projectile names add that stat; others replace everything added before it. With no Owner
        /// the value stays zero.
        /// </summary>
        private void SetAddtionalTimes()
        {
            m_addtionalTimes = 0;

            if (Owner != null)
            {
                // DataHitmark may be null here; in that case the skill bonus is skipped and no
                // error is logged.
                if (DataHitmark != null && XAttackComparer.IsSkill(DataHitmark.AttackMethod))
                {
                    m_addtionalTimes += Owner.statSystem.FindValueToInt(StatNames.AdditionalSkillProjectileTimes);
                }

                if (projectileData != null)
                {
                    // Adds the first Level entries of AddTimes. For example, with AddTimes = [1,
                    // 2, 3] and Level 2, i = 0 and i = 1 pass the check and 1 + 2 = 3 is added; at
                    // Level 0 nothing is added.
                    for (var i = 0; i < projectileData.AddTimes.Length; ++i)
                    {
                        if (Level >= i + 1)
                        {
                            m_addtionalTimes += projectileData.AddTimes[i];
                        }
                    }

                    // ChainRake and ElectricThunder add their stat to the running total. The cases
                    // below use plain assignment, which discards the skill and level bonuses
                    // worked out above.
                    switch (projectileData.Name)
                    {
                        case ProjectileNames.Proj_ChainRake:
                            m_addtionalTimes += Owner.statSystem.FindValueToInt(StatNames.ChainRakeTimes);
                            break;
                        case ProjectileNames.Proj_ElectricThunder:
                            m_addtionalTimes += Owner.statSystem.FindValueToInt(StatNames.ElectricThunderTimes);
                            break;
                        case ProjectileNames.Proj_DischargeDash:
                        case ProjectileNames.Proj_ElectricChainLighting:
                        case ProjectileNames.Proj_ElectricChainLightingAnother:
                        case ProjectileNames.Proj_ElectronicCannon:
                        case ProjectileNames.Proj_ElectronicCannonHoming:
                        case ProjectileNames.Proj_ElectricDischargeDashAnother:
                            // Six projectile names share this stat, and each of them takes the
                            // stat value alone as its extra round count.
                            m_addtionalTimes = Owner.statSystem.FindValueToInt(StatNames.ElectricChainLightingTimes);
                            break;
                        case ProjectileNames.Proj_IgnitionFlameCannon:
                            m_addtionalTimes = Owner.statSystem.FindValueToInt(StatNames.IgnitionFlameCannonTimes);
                            break;
                        case ProjectileNames.Proj_IgnitionGuidedFlameMissileSkill:
                            m_addtionalTimes = Owner.statSystem.FindValueToInt(StatNames.IgnitionGuidedFlameMissileSkillTimes);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Lets other code force a recalculation, for example after changing stats without raising
        /// the stat event.
        /// </summary>
        public void ExternSetAddtionalTimes()
        {
            SetAddtionalTimes();
        }

        /// <summary>
        /// Same structure as SetAddtionalTimes but for projectiles per round. A missing DataHitmark
        /// is logged as an error and returns with the value left at zero.
        /// </summary>
        private void SetAddtionalCountAtTime()
        {
            m_addtionalCountAtTime = 0;

            if (Owner != null)
            {
                if (DataHitmark == null)
                {
                    Log.Error("추가 산탄수를 가져올 수 없습니다. 히트마크 데이터가 설정되지 않았습니다. {0}, {1}",
                        LogString.ToLogString(HitmarkName), this.GetHierarchyPath());
                    return;
                }

                if (XAttackComparer.IsSkill(DataHitmark.AttackMethod))
                {
                    m_addtionalCountAtTime += Owner.statSystem.FindValueToInt(StatNames.AdditionalSkillProjectileCountAtTime);
                }

                if (projectileData != null)
                {
                    for (var i = 0; i < projectileData.AddCountAtTime.Length; ++i)
                    {
                        if (Level >= i + 1)
                        {
                            // Same level rule as for rounds: with AddCountAtTime = [2, 0, 1] and
                            // Level 3, all three entries are added, giving 3.
                            m_addtionalCountAtTime += projectileData.AddCountAtTime[i];
                        }
                    }

                    // All four listed projectile names replace the whole total with their own
                    // stat. Any other name keeps the skill and level sum.
                    switch (projectileData.Name)
                    {
                        case ProjectileNames.Proj_ChainRake:
                            m_addtionalCountAtTime = Owner.statSystem.FindValueToInt(StatNames.ChainRakeCountAtTime);
                            break;
                        case ProjectileNames.Proj_SpinBlade:
                            m_addtionalCountAtTime = Owner.statSystem.FindValueToInt(StatNames.SpinBladeCountAtTime);
                            break;
                        case ProjectileNames.Proj_ElectricCombo:
                            m_addtionalCountAtTime = Owner.statSystem.FindValueToInt(StatNames.ElectricComboCountAtTime);
                            break;
                        case ProjectileNames.Proj_DischargeDash:
                            m_addtionalCountAtTime = Owner.statSystem.FindValueToInt(StatNames.ElectricDischargeDashCountAtTime);
                            break;
                    }
                }
            }
        }

        public void ExternSetAddtionalCountAtTime()
        {
            SetAddtionalCountAtTime();
        }

        /// <summary>
        /// Reads projectileData directly, so this throws a NullReferenceException if projectileData
        /// is null.
        /// </summary>
        private ProjectileSpawnOffsets SpawnOffset
        {
            get { return projectileData.SpawnOffset; }
        }

        /// <summary> 추가 발사 총 횟수 </summary>
        public int AdditionalTimes
        {
            get { return m_addtionalTimes; }
        }

        /// <summary> 추가 발사 횟수 당 발사량 </summary>
        public int AdditionalCountAtTime
        {
            get { return m_addtionalCountAtTime; }
        }

        /// <summary>
        /// Worked out again on every read and never stored. ProcessSpawnProjectiles copies it once
        /// so that every round of a burst keeps the facing it had at the start.
        /// </summary>
        public bool FacingRightAtLaunch
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.FacingRight;
                }

                // Without an owner, facing is taken from the sign of the world scale: a negative
                // or zero x scale counts as facing left.
                return lossyScale.x > 0;
            }
        }

        /// <summary>
        /// Load order matters. ResizeChainProjectiles multiplies the extra rounds and extra count,
        /// so both must be set first. Without projectile data, neither step runs and only an error
        /// is logged.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (DataHitmark != null)
            {
                LoadProjectileData();
            }

            if (projectileData != null)
            {
                SetAddtionalTimes();
                SetAddtionalCountAtTime();
                ResizeChainProjectiles();
            }
            else
            {
                if (DataHitmark != null)
                {
                    Log.Error("ProjectileData가 설정되지 않았다. {0}, {1}",
                        LogString.ToNameLogString(HitmarkName), LogString.ToLogString(DataHitmark.ProjectileName));
                }
                else
                {
                    Log.Error("HitmarkData와 ProjectileData가 설정되지 않았다. {0}",
                        LogString.ToNameLogString(HitmarkName));
                }
            }
        }

        /// <summary>
        /// Needs DataHitmark to be non-null, which Initialize checks. If ProjectileName is None,
        /// the field keeps whatever value it had before, and an error is logged only when that
        /// value is null.
        /// </summary>
        protected void LoadProjectileData()
        {
            if (DataHitmark.ProjectileName != ProjectileNames.None)
            {
                projectileData = ObmeRix.Data.JsonDataManager.FindProjectileDataClone(DataHitmark.ProjectileName);
            }

            if (projectileData == null)
            {
                Log.Error("m_projectileData is null. {0}, Projectile:{1}",
                    this.GetHierarchyPath(), LogString.ToLogString(DataHitmark.ProjectileName));
            }
        }

        /// <summary>
        /// Chain info is reset before Apply so that ChainProjectiles start a new launch empty.
        /// Whether Apply succeeded is not reported here.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            ResetChainProjectileInfo();
            Apply();
        }

        /// <summary>
        /// Runs one launch. It returns false when the hitmark check fails, when the motion type is
        /// None, or when a motion that needs a direction got none. It returns true only after
        /// projectiles were launched and OnApply ran.
        /// </summary>
        public override bool Apply()
        {
            // This call also replaces m_hitmarkData with a fresh clone. That clone is what
            // TrySpawnProjectile and SpawnProjectile read later in this launch.
            if (CheckCorrectProjectile() == false)
            {
                return false;
            }

            // Chains are re-initialized before targets are chosen, because MultipleTarget
            // selection for another-chain projectiles checks ChainProjectiles[0].
            UpdateChainProjectiles();

            if (projectileData.DetectType != DetectTypes.None)
            {
                // Detection clears the previous targets first, so each launch picks its targets
                // again from the area.
                ClearTargets();
                SetTargetWithDetect();
            }
            else
            {
                SetTargetWithoutDetect();
            }

            // The motion choice depends on TargetVital, so it has to follow target selection.
            UpdateMotion();

            if (CheckMotionResult())
            {
                UpdateDirectionWithMotion();
                if (CheckDirectionResult())
                {
                    // Shuffling every group happens before LaunchProjectile picks and shuffles the
                    // single group used for this launch.
                    ShuffleReservedPositionGroup();

                    // Stored before any spawn, so all projectiles of this launch share the same
                    // target offset.
                    SetTargetPositionAtLaunch();

                    LaunchProjectile();
                    OnApply();
                    return true;
                }
            }

            return false;
        }

        public override bool Execute()
        {
            return Apply();
        }

        /// <summary>
        /// Projectiles linked to the owner are despawned together with this entity; unlinked ones
        /// stay alive.
        /// </summary>
        public override void Release()
        {
            base.Release();
            DespawnRegisteredProjectile();
        }

        /// <summary>
        /// Runs after each spawned projectile. It reloads only when the owner's ammo system allows
        /// a reload for this attack type.
        /// </summary>
        private void Reload()
        {
            if (Owner != null && Owner.ammoSystem != null)
            {
                var attackType = GetAttackType();
                if (Owner.ammoSystem.TryReload(attackType))
                {
                    Owner.ammoSystem.Reload(attackType);
                }
            }
        }

        /// <summary>
        /// Only the hitmark is checked. projectileData is not reloaded here, so it must already
        /// have been set by Initialize.
        /// </summary>
        private bool CheckCorrectProjectile()
        {
            m_hitmarkData = ObmeRix.Data.JsonDataManager.FindHitmarkDataClone(HitmarkName);
            if (DataHitmark == null)
            {
                Log.Error("DataHitmark is null. {0}, HitmarkName:{1}", this.GetHierarchyPath(), LogString.ToLogString(HitmarkName));
                return false;
            }

            // A zero ProjectileTID is treated as a hitmark with no projectile, and the launch is
            // stopped.
            if (DataHitmark.ProjectileTID == 0)
            {
                Log.Error("ProjectileTID is zero. {0}", this.GetHierarchyPath());
                return false;
            }

            return true;
        }

        /// <summary>
        /// The listed motion types need no direction. For any other type, at least one direction
        /// must exist. For example, a Raycast motion whose target lies outside DetectAngle leaves
        /// the list empty, so Apply returns false and nothing is spawned.
        /// </summary>
        private bool CheckDirectionResult()
        {
            switch (m_motionType)
            {
                case ProjectileMotionTypes.DetectLinearToTarget:
                case ProjectileMotionTypes.Easing:
                case ProjectileMotionTypes.DetectHoming:
                case ProjectileMotionTypes.OnTheSpot:
                case ProjectileMotionTypes.OnTheGround:
                case ProjectileMotionTypes.OnTheTarget:
                case ProjectileMotionTypes.OnTheTargetGround:
                case ProjectileMotionTypes.ReturnToOwner:
                    //방향을 지정할 필요가 없는 발사체.
                    break;

                default:
                    if (directionsToTarget.Count < 1)
                    {
                        Log.Error("발사체 방향이 설정되지 않았습니다. {0}", LogString.ToLogString(projectileData.Name));
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// For first-chain projectiles there is one chain entry per projectile the launch can
        /// spawn. For example, Times 2 plus 1 extra round and CountAtTime 3 plus 0 extra gives 3 ×
        /// 3 = 9. Another-chain projectiles get one entry, and anything else gets none. The list is
        /// sized only here, so later level or stat changes do not resize it.
        /// </summary>
        protected void ResizeChainProjectiles()
        {
            ChainProjectiles.Clear();

            var totalCount = 0;
            if (projectileData.IsFirstChain)
            {
                var totalTimes = projectileData.Times + m_addtionalTimes;
                var totalCountAtTime = projectileData.CountAtTime + m_addtionalCountAtTime;

                totalCount = totalTimes * totalCountAtTime; // 최대 생성수를 계산한다.
            }
            else if (projectileData.IsAnotherChain)
            {
                totalCount = 1;
            }

            // A zero or negative total skips this loop and leaves ChainProjectiles empty. Spawns
            // then get no chain info, because of the index checks in AddChainProjectileInfo and
            // SpawnProjectile.
            for (var i = 0; i < totalCount; ++i)
            {
                var chainProjectile = new XChainProjectile();
                chainProjectile.SetIndex(i);
                chainProjectile.SetOwner(Owner);
                chainProjectile.SetAttackEntity(this);
                ChainProjectiles.Add(chainProjectile);
            }
        }

        /// <summary>
        /// Only first-chain projectiles are re-initialized. Each entry gets the current Owner and
        /// the register type and chain count from the data, ready for this launch.
        /// </summary>
        private void UpdateChainProjectiles()
        {
            if (projectileData != null)
            {
                if (projectileData.IsFirstChain)
                {
                    for (var i = 0; i < ChainProjectiles.Count; ++i)
                    {
                        ChainProjectiles[i].SetOwner(Owner);
                        ChainProjectiles[i].SetAttackEntity(this);
                        ChainProjectiles[i].Initialize(projectileData.RegisterTargetType, projectileData.ChainCount);
                    }
                }
            }
        }

        /// <summary>
        /// Spawn indices past the sized list are ignored, so a burst bigger than the list sized at
        /// Initialize still spawns.
        /// </summary>
        private void AddChainProjectileInfo(Projectile projectile, int index)
        {
            if (ChainProjectiles.Count > index)
            {
                ChainProjectiles[index].AddProjectile(projectile);
            }
        }

        /// <summary>
        /// Level decides how many AddTimes and AddCountAtTime entries count, so both extras are
        /// recalculated after the base class stores the new level.
        /// </summary>
        public override void SetLevel(int level)
        {
            base.SetLevel(level);
            SetAddtionalTimes();
            SetAddtionalCountAtTime();
        }

        /// <summary>
        /// With no candidates, no target is added, and UpdateMotion then falls back to MotionType2.
        /// SingleTarget takes the first candidate after sorting. PriorityMultipleTarget takes every
        /// candidate.
        /// </summary>
        private void SetTargetWithDetect()
        {
            m_targetCandidates.Clear();
            SetTargetCandidatesInArea();
            if (m_targetCandidates.Count == 0)
            {
                return;
            }

            var targetType = projectileData.HomingTarget;
            switch (targetType)
            {
                case TargetSelections.SingleTarget:
                    AddTarget(m_targetCandidates[0]);
                    break;

                case TargetSelections.MultipleTarget:
                    for (var i = 0; i < m_targetCandidates.Count; ++i)
                    {
                        // Another-chain projectiles skip vitals that the chain in
                        // ChainProjectiles[0] already holds. This relies on ResizeChainProjectiles
                        // having made at least one entry for them.
                        if (projectileData.IsAnotherChain && ChainProjectiles[0].ContainsTarget(m_targetCandidates[i]))
                        {
                            continue;
                        }

                        AddTarget(m_targetCandidates[i]);
                    }

                    break;

                case TargetSelections.PriorityMultipleTarget:
                    for (var i = 0; i < m_targetCandidates.Count; ++i)
                    {
                        AddTarget(m_targetCandidates[i]);
                    }

                    break;

                default:
                    Log.Error("Homing Target Type is {0}. Failed to set target vital. {1}",
                        projectileData.HomingTarget, LogString.ToLogString(projectileData.Name));
                    break;
            }
        }

        /// <summary>
        /// Chooses in this order: the owner's own vital for ReturnToOwner, then the owner's current
        /// target, then this entity's TargetVital. Without an Owner, no target is added.
        /// </summary>
        private void SetTargetWithoutDetect()
        {
            if (Owner != null)
            {
                if (projectileData.MotionType == ProjectileMotionTypes.ReturnToOwner)
                {
                    AddTarget(Owner.MyVital);
                    return;
                }

                if (Owner.TargetVital != null)
                {
                    AddTarget(Owner.TargetVital);
                    return;
                }

                if (TargetVital != null)
                {
                    AddTarget(TargetVital);
                    return;
                }
            }
        }

        /// <summary>
        /// The detect centre is shifted by DetectAreaOffset, with x mirrored by facing. For
        /// example, an offset of (2, 1) gives position + (2, 1) when facing right and position +
        /// (-2, 1) when facing left. A zero offset keeps the entity position.
        /// </summary>
        private void SetTargetCandidatesInArea()
        {
            var center = position;
            if (!VectorEx.IsZero(projectileData.DetectAreaOffset))
            {
                if (FacingRightAtLaunch)
                {
                    center = position + new UnityEngine.Vector3(projectileData.DetectAreaOffset.x, projectileData.DetectAreaOffset.y);
                }
                else
                {
                    center = position + new UnityEngine.Vector3(-projectileData.DetectAreaOffset.x, projectileData.DetectAreaOffset.y);
                }
            }

            Character[] detectedCharacters = null;
            // The checks inside each case only log; the search still runs. An area type other than
            // Circle or Box leaves detectedCharacters null, so no candidates are found.
            switch (projectileData.DetectAreaType)
            {
                case DetectAreaTypes.Circle:
                    if (string.IsNullOrEmpty(projectileData.DetectCharacter_))
                    {
                        Log.Error("{0}의 Detect Character가 설정되어있지 않다.", LogString.ToLogString(projectileData.Name));
                    }

                    if (UnityEngine.Mathf.Approximately(0.0f, projectileData.DetectDistance))
                    {
                        Log.Error("{0}의 탐지 영역 반지름이 0이다.", LogString.ToLogString(projectileData.Name));
                    }

                    // Circle detection searches the ring between DetectMinDistance and
                    // DetectDistance around the centre.
                    detectedCharacters = CharacterManager.Instance.FindInArea(center,
                        projectileData.DetectMinDistance, projectileData.DetectDistance,
                        projectileData.DetectCharacter);
                    break;

                case DetectAreaTypes.Box:
                    if (string.IsNullOrEmpty(projectileData.DetectCharacter_))
                    {
                        Log.Error("{0}의 Detect Character가 설정되어있지 않다.", LogString.ToLogString(projectileData.Name));
                    }

                    if (VectorEx.IsZero(projectileData.DetectBoxSize))
                    {
                        Log.Error("{0}의 탐지 영역 크기가 0이다.", LogString.ToLogString(projectileData.Name));
                    }

                    detectedCharacters = CharacterManager.Instance.FindInArea(center,
                        projectileData.DetectBoxSize, projectileData.DetectCharacter);
                    break;
            }

            // Runs in this order: add the characters that pass the facing filter, drop the owner's
            // own side, then sort by distance from the shifted centre rather than from the entity.
            RemoveUnfaceTargetInTargetCandidates(detectedCharacters);
            RemoveSelfInTargetCandidates();
            SortTargetCandidates(center);
        }

        /// <summary>
        /// Despite its name, this is the step that fills m_targetCandidates. Forward keeps
        /// characters in front of the launch facing, Backward keeps those behind, and any other
        /// detect type keeps all of them.
        /// </summary>
        private void RemoveUnfaceTargetInTargetCandidates(Character[] detectedCharacters)
        {
            if (detectedCharacters == null)
            {
                return;
            }

            for (var i = 0; i < detectedCharacters.Length; ++i)
            {
                switch (projectileData.DetectType)
                {
                    case DetectTypes.Forward:
                        if (!CheckDetectFace(detectedCharacters[i].MyVital.position.x))
                        {
                            continue;
                        }

                        m_targetCandidates.Add(detectedCharacters[i].MyVital);
                        break;

                    case DetectTypes.Backward:
                        if (CheckDetectFace(detectedCharacters[i].MyVital.position.x))
                        {
                            continue;
                        }

                        m_targetCandidates.Add(detectedCharacters[i].MyVital);
                        break;

                    default:
                        m_targetCandidates.Add(detectedCharacters[i].MyVital);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs only when IgnoreDetectSelf is set and there is an Owner. It then drops every
        /// candidate whose Owner is null or whose Owner.Name matches this owner's name.
        /// </summary>
        private void RemoveSelfInTargetCandidates()
        {
            if (!projectileData.IgnoreDetectSelf)
            {
                return;
            }

            if (Owner == null)
            {
                return;
            }

            // The candidates are copied first so that the list can be cleared and rebuilt while
            // looping over the copy.
            var detectVitals = CollectionGenericEx<Vital>.Clone(m_targetCandidates);
            m_targetCandidates.Clear();
            for (var i = 0; i < detectVitals.Count; ++i)
            {
                if (detectVitals[i].Owner == null)
                {
                    continue;
                }

                if (detectVitals[i].Owner.Name == Owner.Name)
                {
                    continue;
                }

                m_targetCandidates.Add(detectVitals[i]);
            }
        }

        /// <summary>
        /// Other priority values leave the candidates in the order the area search returned them.
        /// </summary>
        private void SortTargetCandidates(UnityEngine.Vector3 detectPosition)
        {
            switch (projectileData.DetectPriority)
            {
                case DetectPriorityTypes.Distance:
                    ObmeRix.SortEx.SortByDistance(m_targetCandidates, detectPosition);
                    break;

                case DetectPriorityTypes.CharacterType:
                    ObmeRix.SortEx.SortMonsterByCharacterType(m_targetCandidates);
                    break;

                case DetectPriorityTypes.RemainingVital:
                    ObmeRix.SortEx.SortMonsterByRemainingHealth(m_targetCandidates);
                    break;
            }
        }

        /// <summary>
        /// Measures from the owner's x when there is an owner, otherwise from this entity's x. A
        /// target at exactly the same x counts as in front for both facings. For example, facing
        /// right with origin x = 5, a target at 3 gives false and a target at 5 gives true.
        /// </summary>
        private bool CheckDetectFace(float targetPositionX)
        {
            // 정방향으로 생성됐어야 하는 미사일이 몬스터 등장 이벤트 때문에 몬스터 뒤로 생성되는 케이스가 발견
            var originX = Owner != null ? Owner.position.x : position.x;
            if (FacingRightAtLaunch && originX > targetPositionX)
            {
                return false;
            }

            // 역방향으로 생성됐어야 하는 미사일이 몬스터 등장 이벤트 때문에 몬스터 앞으로 생성되는 케이스가 발견
            if (!FacingRightAtLaunch && originX < targetPositionX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads TargetVital after target selection has run, so a detection that found nothing
        /// selects MotionType2.
        /// </summary>
        private void UpdateMotion()
        {
            // Target가 있는 경우 1차 모션타입을 적용합니다.
            // Target가 없는 경우 2차 모션타입(다른 모션타입)을 적용합니다.
            if (projectileData.DetectType != DetectTypes.None)
            {
                if (TargetVital != null)
                {
                    m_motionType = projectileData.MotionType;
                }
                else
                {
                    m_motionType = projectileData.MotionType2;
                }
            }
            else
            {
                m_motionType = projectileData.MotionType;
            }
        }

        /// <summary>
        /// Apply stops here when the chosen motion type is None, which can happen when MotionType2
        /// is left unset.
        /// </summary>
        private bool CheckMotionResult()
        {
            return m_motionType != ProjectileMotionTypes.None;
        }

        /// <summary>
        /// The linear, physics and homing family gets one placeholder direction of (1, 1)
        /// normalized, about (0.707, 0.707). Linear replaces it in
        /// SpawnedProjectileDirectionSetAngle. For the other types in this family it stays the
        /// direction GetDirectionToTarget returns. Motion types not listed leave the list empty.
        /// </summary>
        private void UpdateDirectionWithMotion()
        {
            directionsToTarget.Clear();

            switch (m_motionType)
            {
                case ProjectileMotionTypes.Linear:
                case ProjectileMotionTypes.LinearCardinalToTarget:
                case ProjectileMotionTypes.DetectLinearToTarget:
                case ProjectileMotionTypes.Physics:
                case ProjectileMotionTypes.Homing:
                case ProjectileMotionTypes.HomingLinear:
                    var direction8 = UnityEngine.Vector2.one;
                    direction8.Normalize();
                    directionsToTarget.Add(direction8);
                    break;

                case ProjectileMotionTypes.Raycast:
                    UpdateDirectionWithRaycastMotion();
                    break;

                case ProjectileMotionTypes.LinearToTarget:
                    UpdateDirectionWithLinearToTargetMotion();
                    break;

                case ProjectileMotionTypes.Easing:
                case ProjectileMotionTypes.DetectHoming:
                case ProjectileMotionTypes.OnTheSpot:
                case ProjectileMotionTypes.OnTheGround:
                case ProjectileMotionTypes.OnTheTarget:
                case ProjectileMotionTypes.OnTheTargetGround:
                    //방향을 지정할 필요가 없는 발사체.
                    break;

                case ProjectileMotionTypes.ReturnToOwner:
                    UpdateDirectionWithReturnToOwnerMotion();
                    break;
            }
        }

        /// <summary> Motions: Raycast </summary>
        private void UpdateDirectionWithRaycastMotion()
        {
            if (TargetVital == null)
            {
                return;
            }

            var targetPosition = TargetVital.position;
            var angle = 0.0f;

            // 각도에 0이면 Target 방향만 구한다.
            if (UnityEngine.Mathf.Approximately(0.0f, projectileData.DetectAngle))
            {
                directionsToTarget.Add(targetPosition - position);
                return;
            }

            angle = AngleEx.ToAngle(position, targetPosition);

            // Example with DetectAngle 30: an angle of 20 adds a direction, and 40 adds none.
            if (FacingRightAtLaunch)
            {
                // angle : 0 ~ ±180, - ±각도
                if (UnityEngine.Mathf.Abs(angle) < projectileData.DetectAngle)
                {
                    directionsToTarget.Add(targetPosition - position);
                }
            }
            else
            {
                // angle : 0 ~ 360, -180 ~ 180
                if (angle < 0.0f)
                {
                    angle += 360.0f;
                }

                // angle : 180 ~ 360
                if (UnityEngine.Mathf.Abs(180.0f - angle) < projectileData.DetectAngle)
                {
                    directionsToTarget.Add(targetPosition - position);
                }
            }
        }

        /// <summary> Motions: LinearToTarget </summary>
        private void UpdateDirectionWithLinearToTargetMotion()
        {
            var angle = 0.0f;
            for (var i = 0; i < TargetVitals.Count; ++i)
            {
                var targetPosition = TargetVitals[i].position;

                // 각도에 0이면 Target 방향만 구한다.
                if (UnityEngine.Mathf.Approximately(0.0f, projectileData.DetectAngle))
                {
                    directionsToTarget.Add(targetPosition - position);
                    continue;
                }

                angle = AngleEx.ToAngle(position, targetPosition);

                if (FacingRightAtLaunch)
                {
                    // angle : 0 ~ ±180, - ±각도
                    if (UnityEngine.Mathf.Abs(angle) < projectileData.DetectAngle)
                    {
                        directionsToTarget.Add(targetPosition - position);
                    }
                    else if (projectileData.MotionType2 == ProjectileMotionTypes.Linear)
                    {
                        directionsToTarget.Add((UnityEngine.Vector2)UnityEngine.Vector3.right);
                    }
                }
                else
                {
                    // angle : 0 ~ 360, -180 ~ 180
                    if (angle < 0.0f)
                    {
                        angle += 360.0f;
                    }

                    // angle : 180 ~ 360
                    if (UnityEngine.Mathf.Abs(180.0f - angle) < projectileData.DetectAngle)
                    {
                        directionsToTarget.Add(targetPosition - position);
                    }
                    else if (projectileData.MotionType2 == ProjectileMotionTypes.Linear)
                    {
                        directionsToTarget.Add((UnityEngine.Vector2)UnityEngine.Vector3.left);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the unnormalized offset from this entity to the owner. Without an owner the list
        /// stays empty, but CheckDirectionResult still passes ReturnToOwner.
        /// </summary>
        private void UpdateDirectionWithReturnToOwnerMotion()
        {
            if (Owner != null)
            {
                directionsToTarget.Add(Owner.position - position);
            }
        }

        /// <summary>
        /// The position group is picked first because SetSpawnPositions and the
        /// LinearCardinalToTarget direction both read m_reservedPositionGroup.
        /// </summary>
        private void LaunchProjectile()
        {
            PickPositionGroup();

            switch (projectileData.LaunchType)
            {
                case ProjectileLaunchTypes.Single:
                    SpawnSingleProjectile();
                    break;

                case ProjectileLaunchTypes.Continuous:
                    StartSpawnContinuousProjectiles();
                    break;

                case ProjectileLaunchTypes.BuckShot:
                    // For example, CountAtTime 3 plus 2 extra spawns a buckshot of 5. A total of
                    // exactly 1 uses the single-shot path, and a total of zero or less spawns
                    // nothing.
                    var totalCount = projectileData.CountAtTime + AdditionalCountAtTime;
                    if (totalCount == 1)
                    {
                        SpawnSingleProjectile();
                    }
                    else
                    {
                        SpawnBuckshotProjectile(totalCount);
                    }

                    break;
            }
        }

        private void ShuffleReservedPositionGroup()
        {
            if (m_reservedPositionGroups != null)
            {
                m_reservedPositionGroups.ShuffleAll();
            }
        }

        /// <summary>
        /// Stored as a relative offset (target minus this entity's position), not as a world
        /// position.
        /// </summary>
        private void SetTargetPositionAtLaunch()
        {
            if (TargetVital != null)
            {
                m_targetPositionAtLaunch = TargetVital.position - position;
            }
            else
            {
                m_targetPositionAtLaunch = UnityEngine.Vector3.zero;
            }
        }

        /// <summary>
        /// Always uses index 0. Spawn positions are built after the spawn but before
        /// OnSpawnProjectile, which is the step that reads them.
        /// </summary>
        private void SpawnSingleProjectile()
        {
            int index = 0;
            if (TrySpawnProjectile(index) == false)
            {
                return;
            }

            Projectile projectile = SpawnProjectile(FacingRightAtLaunch, index);
            if (projectile != null)
            {
                SetSpawnPositions(1);

                OnSpawnProjectile(projectile, index, 1, 1);
            }
        }

        /// <summary>
        /// Unity coroutines need an active GameObject, so an inactive entity launches nothing for
        /// Continuous and gets no error.
        /// </summary>
        private void StartSpawnContinuousProjectiles()
        {
            if (ActiveInHierarchy)
            {
                StartCoroutine(ProcessSpawnProjectiles(projectileData.Interval));
            }
        }

        /// <summary>
        /// Totals are fixed when the coroutine starts. For example, Times 2 plus 1 extra round and
        /// 2 per round gives 3 rounds and 6 spawn positions. Each round spawns its projectiles,
        /// then waits interval seconds, including after the last round. totalIndex only grows on a
        /// successful spawn, so indices stay contiguous.
        /// </summary>
        private System.Collections.IEnumerator ProcessSpawnProjectiles(float interval)
        {
            // A single WaitForSeconds object is made once and reused for every round.
            UnityEngine.WaitForSeconds wait = new UnityEngine.WaitForSeconds(interval);
            var totalTimes = projectileData.Times + AdditionalTimes;
            var totalCount = projectileData.CountAtTime + AdditionalCountAtTime;
            var totalIndex = 0;
            var spawnCount = totalTimes * totalCount;

            SetSpawnPositions(spawnCount);

            bool facingRight = FacingRightAtLaunch;

            for (var times = 0; times < totalTimes; ++times)
            {
                // The round index is passed here. A failed check, such as no ammo, skips the whole
                // round with no wait, and the next round is tried at once.
                if (TrySpawnProjectile(times) == false)
                {
                    continue;
                }

                for (var i = 0; i < totalCount; ++i)
                {
                    var projectile = SpawnProjectile(facingRight, totalIndex);
                    if (projectile != null)
                    {
                        OnSpawnProjectile(projectile, totalIndex++, totalTimes, totalCount);
                        // If one projectile fails its spawn conditions, it is despawned and the
                        // whole burst ends, including any rounds still to come.
                        if (projectile.CheckSpawnConditions())
                        {
                            projectile.SpawnSpawnFX(FacingRightAtLaunch);
                        }
                        else
                        {
                            projectile.Despawn();
                            yield break;
                        }
                    }
                }

                yield return wait;

                // 다단히트 명중 후 시전자가 사망하여 삭제된 경우, 생성되지 않도록 예외처리
                if (TryDespawnWhenOwnerDied())
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Resetting the group's current index makes circular reserved positions start from the
        /// beginning for each buckshot, before positions are built for all totalCount projectiles.
        /// </summary>
        private void SpawnBuckshotProjectile(int totalCount)
        {
            if (m_reservedPositionGroup != null)
            {
                m_reservedPositionGroup.ResetCurrentIndex();
            }

            SetSpawnPositions(totalCount);

            for (var i = 0; i < totalCount; ++i)
            {
                // An index that fails the spawn check is skipped, and the other indices keep their
                // own positions and angles.
                if (TrySpawnProjectile(i) == false)
                {
                    continue;
                }

                var projectile = this.SpawnProjectile(FacingRightAtLaunch, i);
                this.OnSpawnProjectile(projectile, i, 1, totalCount);
            }
        }

        /// <summary>
        /// Order matters. The LinearCardinalToTarget direction and the angle both rewrite
        /// directionsToTarget, which SpawnedProjectileSetMotion then reads. A null projectile from
        /// a failed prefab spawn is ignored.
        /// </summary>
        private void OnSpawnProjectile(Projectile projectile, int index, int times, int totalCount)
        {
            if (projectile == null)
            {
                return;
            }

            SpawnedProjectileSetPosition(projectile, index);
            SpawnedProjectileSetHomingTarget(projectile, index);
            SpawnedProjectileSetDirectionIfLinearCarinalToTarget();
            SpawnedProjectileDirectionSetAngle(projectile, index, totalCount);
            SpawnedProjectileSetMotion(projectile, index);
            projectile.SetOrder(index);
            projectile.SpawnSpawnFX(FacingRightAtLaunch);
        }

        /// <summary>
        /// This is not a pure check: when the hitmark uses ammo and the check passes, ammo is used
        /// and the ammo count updated right here. It fails on an empty prefab name, a dead owner or
        /// ammo that can't be fired.
        /// </summary>
        public bool TrySpawnProjectile(int index)
        {
            if (string.IsNullOrEmpty(projectileData.PrefabName))
            {
                return false;
            }

            if (Owner != null && Owner.MyVital != null && Owner.MyVital.CheckDied())
            {
                return false;
            }

            if (m_hitmarkData.UseAmmo && Owner.ammoSystem != null)
            {
                var attackType = GetAttackType();
                if (Owner.ammoSystem.TryUseFireWithAmmo(attackType))
                {
                    Owner.ammoSystem.UseAmmo(attackType);
                    Owner.ammoSystem.SetCountUCAmmo(attackType);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Spawns the chosen prefab at this entity's position and plays the attack VFX and SFX. It
        /// applies owner, flip, another count, charge rate, grade, level, motion type and chain
        /// info before prefab.Initialize, and sets the damage index after it. It then registers the
        /// projectile for tracing and for owner-linked despawn, and tries to reload. It returns
        /// null, logging an error, when the prefab can't be spawned.
        /// </summary>
        public Projectile SpawnProjectile(bool facingRight, int index)
        {
            var prefabName = GetCoreProjectileName();
            var prefab = ObmeRix.ResourceManager.SpawnPrefab<Projectile>(prefabName, position);
            if (prefab == null)
            {
                Log.Error("발사체를 생성할 수 없습니다. {0}, {1}",
                    LogString.ToLogString(m_hitmarkData.ProjectileName),
                    StringGetter.ToSelectString(prefabName));
                return null;
            }

            base.SpawnAttackVFX(position);
            base.PlayAttackSFX();

            prefab.ProjectileName = m_hitmarkData.ProjectileName;

            prefab.SetOwner(Owner);
            prefab.SetFlip(facingRight);
            prefab.SetAnotherCount(m_anotherCount);
            prefab.SetChargeRate(ChargeRate);
            prefab.SetGrade(Grade);
            prefab.SetLevel(Level);

            prefab.SetMotionType(m_motionType);
            prefab.RefreshCoreMaterial(); // 무기 총기교체특성에 따라 변경 되어야 함.

            // Chain info is only attached when the index falls inside ChainProjectiles, matching
            // the check in AddChainProjectileInfo.
            AddChainProjectileInfo(prefab, index);

            if (ChainProjectiles.Count > index)
            {
                prefab.SetChainProjectileInfo(ChainProjectiles[index]);
            }

            prefab.Initialize();
            prefab.SetDamageIndex(DamageIndex);
            if (projectileData.IsAttackOnSpawn)
            {
                prefab.StartAttack();
            }

            RegisterProjectileInTrace(prefab);

            RegisterSpawnedProjectile(prefab);

            Reload();
            return prefab;
        }

        /// <summary> 생성할 발사체의 종류 이름 </summary>
        private string GetCoreProjectileName()
        {
            // 연계된 코어에 따른 발사체를 발동시키지 않는 히트마크
            if (m_hitmarkData.BlockEnchantCore)
            {
                return projectileData.PrefabName;
            }

            // 타격 특수효과와 연계된 코어
            if (m_hitmarkData.LinkedCore != CoreNames.None)
            {
                // If the linked core data can't be found, the checks below continue with
                // DamageCore and the later rules.
                var coreData = ObmeRix.Data.JsonDataManager.FindCoreDataClone(m_hitmarkData.LinkedCore);
                if (coreData != null)
                {
                    return projectileData.GetPrefabNameWithCoreType(coreData.Type);
                }
            }

            // 타격 코어
            if (m_hitmarkData.DamageCore != CoreTypes.None)
            {
                return projectileData.GetPrefabNameWithCoreType(m_hitmarkData.DamageCore);
            }

            // Hitmarks linked to a gear, stack or trait keep the base prefab and never reach the
            // player core swap below.
            if (m_hitmarkData.LinkedGear != GearNames.None)
            {
                return projectileData.PrefabName;
            }

            if (m_hitmarkData.LinkedStack != StackNames.None)
            {
                return projectileData.PrefabName;
            }

            if (m_hitmarkData.LinkedTrait != TraitNames.None)
            {
                return projectileData.PrefabName;
            }

            // 플레이어 인 경우 핵심는 해당 공격 방법에 연계된 코어의 발사체로 교체되야 한다.
            if (Owner is PlayerCharacter)
            {
                // Every weapon attack method maps to the core for CoreAttackMethods.Weapon; other
                // methods use the core registered for that method.
                if (XAttackComparer.IsWeaponAttack(AttackMethod))
                {
                    var weaponCoreType = GameApp.data.core.FindCoreType(CoreAttackMethods.Weapon);
                    return projectileData.GetPrefabNameWithCoreType(weaponCoreType);
                }
                else
                {
                    var coreType = GameApp.data.core.FindCoreType(AttackMethod);
                    return projectileData.GetPrefabNameWithCoreType(coreType);
                }
            }

            // Non-player owners with no linked core or damage core always use the base prefab.
            return projectileData.PrefabName;
        }

        // 탄막 캐릭터 사망 이후 몬스터 사망시 투사체 생성 방지
        private bool TryDespawnWhenOwnerDied()
        {
            // Uses the same death test as TrySpawnProjectile but only reports it.
            // ProcessSpawnProjectiles ends the burst when it returns true.
            if (Owner != null && Owner.MyVital != null && Owner.MyVital.CheckDied())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parent offset attaches the projectile to the owner at local zero, or places it at this
        /// entity's position when there is no owner. Other offsets use the reserved position for
        /// the index if there is one, and calculate one otherwise.
        /// </summary>
        private void SpawnedProjectileSetPosition(Projectile projectile, int index)
        {
            if (projectileData.SpawnOffset == ProjectileSpawnOffsets.Parent)
            {
                SetProjectileParent(projectile);
            }
            else
            {
                UnityEngine.Vector3 spawnPosition = position;
                if (m_reservedPositions.Count > index)
                {
                    spawnPosition = m_reservedPositions[index];
                }
                else
                {
                    spawnPosition = GetSpawnPosition(projectile, index);
                }

                // A result of exactly Vector3.zero counts as no position: the projectile keeps its
                // spawn point and an error is logged.
                if (!VectorEx.IsZero(spawnPosition))
                {
                    if (m_reservedPositionGroup == null)
                    {
                        projectile.SetSpawnWorldPosition(spawnPosition);
                    }
                    else
                    {
                        // Local group positions are offsets from the projectile's local position,
                        // with x mirrored when facing left. For example, (1, 2) becomes (-1, 2).
                        if (m_reservedPositionGroup.UseLocalPosition)
                        {
                            if (FacingRightAtLaunch)
                            {
                                projectile.SetSpawnLocalPosition(projectile.localPosition + spawnPosition);
                            }
                            else
                            {
                                projectile.SetSpawnLocalPosition(projectile.localPosition + new UnityEngine.Vector3(-spawnPosition.x, spawnPosition.y));
                            }
                        }
                        else
                        {
                            projectile.SetSpawnWorldPosition(spawnPosition);
                        }
                    }
                }
                else
                {
                    Log.Error("Failed to Spawned Projectile Set Position. {0}", this.GetHierarchyPath());
                }
            }
        }

        /// <summary>
        /// SingleTarget uses TargetVital. MultipleTarget uses TargetVitals[index], and an index
        /// past the end gets no target. PriorityMultipleTarget wraps around: with 3 targets, index
        /// 4 homes on TargetVitals[1]. Every path that finds no target clears the homing target.
        /// </summary>
        private void SpawnedProjectileSetHomingTarget(Projectile projectile, int index)
        {
            switch (projectileData.HomingTarget)
            {
                case TargetSelections.SingleTarget:
                    if (TargetVital != null)
                    {
                        projectile.SetHomingTarget(TargetVital);
                        return;
                    }

                    break;

                case TargetSelections.MultipleTarget:
                    if (TargetVitals.Count > 0 && TargetVitals.Count > index)
                    {
                        projectile.SetHomingTarget(TargetVitals[index]);
                        return;
                    }

                    break;

                case TargetSelections.PriorityMultipleTarget:
                    if (TargetVitals.Count > 0)
                    {
                        projectile.SetHomingTarget(TargetVitals[index % TargetVitals.Count]);
                        return;
                    }

                    break;
            }

            projectile.SetHomingTarget(null);
        }

        /// <summary>
        /// Only Linear gets an angle. The spread angle is added to a base of Angle when facing
        /// right, or SymmetryAngle - Angle when facing left, and the spread is negated when facing
        /// left. The result replaces every direction in the list.
        /// </summary>
        private void SpawnedProjectileDirectionSetAngle(Projectile projectile, int spawnIndex, int countAtTime)
        {
            if (projectile == null)
            {
                return;
            }

            if (m_motionType != ProjectileMotionTypes.Linear)
            {
                // 직선 발사체만 각도 설정이 가능하다.
                return;
            }

            float sortAngle = 0.0f;
            switch (projectileData.AngleApplication)
            {
                case AngleApplications.Add:
                    // 기본 각도 + 생성 순번에 따른 각도 :전체 각이 Max Angle을 넘을 수 있다.
                    sortAngle = projectileData.AngleInterval * spawnIndex;
                    if (!FacingRightAtLaunch)
                    {
                        sortAngle *= -1.0f;
                    }
                    break;

                case AngleApplications.Scatter:
                    // 기본 각도 + 발사량에 따른 분배된 각도 : 생성수 만큼 분배
                    if (spawnIndex >= countAtTime)
                    {
                        spawnIndex %= countAtTime;
                    }

                    // For example, with AngleInterval 10 and 3 per round, indices 0, 1, 2 give
                    // -10, 0, 10. In a continuous burst, index 4 wraps to 1 and gives 0.
                    sortAngle = projectileData.AngleInterval * (spawnIndex - (countAtTime - 1) * 0.5f);
                    if (!FacingRightAtLaunch)
                    {
                        sortAngle *= -1.0f;
                    }
                    break;

                case AngleApplications.ScatterMax:
                    // 기본 각도 + 발사량에 따른 분배된 각도 : 최대 각도의 정 중앙을 기준으로 분배한다.
                    if (spawnIndex >= countAtTime)
                    {
                        spawnIndex %= countAtTime;
                    }

                    // For example, MaxAngle 60 and 3 per round give a step of 20, so -20, 0, 20.
                    sortAngle = projectileData.MaxAngle / countAtTime * (spawnIndex - (countAtTime - 1) * 0.5f);
                    if (!FacingRightAtLaunch)
                    {
                        sortAngle *= -1.0f;
                    }
                    break;

                case AngleApplications.Random:
                    // 기본 각도 + 무작위 각도 : 정 중앙 동일하게 Max Angle을 더한다.
                    var sortAngleRange = UnityEngine.Mathf.Abs(projectileData.MaxAngle * 0.5f);
                    // For example, MaxAngle 60 gives a random spread between -30 and 30.
                    sortAngle = UnityEngine.Random.Range(-sortAngleRange, sortAngleRange);
                    if (!FacingRightAtLaunch)
                    {
                        sortAngle *= -1.0f;
                    }
                    break;
            }

            float angle = 0.0f;
            if (FacingRightAtLaunch)
            {
                angle = projectileData.Angle;
            }
            else
            {
                angle = projectileData.SymmetryAngle - projectileData.Angle;
            }

            // Linear gets one placeholder entry, so every projectile reads this same vector
            // through the fallback in GetDirectionToTarget.
            for (var i = 0; i < directionsToTarget.Count; ++i)
            {
                directionsToTarget[i] = AngleEx.ToVector3(angle + sortAngle);
            }
        }

        /// <summary>
        /// Falls back to the first direction when the index is past the end, and to Vector3.zero
        /// when the list is empty.
        /// </summary>
        private UnityEngine.Vector3 GetDirectionToTarget(int index)
        {
            if (directionsToTarget.Count > index)
            {
                return directionsToTarget[index];
            }

            if (directionsToTarget.Count > 0)
            {
                return directionsToTarget[0];
            }

            return UnityEngine.Vector3.zero;
        }

        /// <summary>
        /// Chooses the motion setter from m_motionType. Homing and HomingLinear fall back to linear
        /// motion along the direction when there is no target. Easing without a target sets no
        /// motion. StopMoveInDelayTime runs after every case, including the error case.
        /// </summary>
        private void SpawnedProjectileSetMotion(Projectile projectile, int index)
        {
            if (projectile == null)
            {
                return;
            }

            UnityEngine.Vector3 direction = GetDirectionToTarget(index);
            switch (m_motionType)
            {
                case ProjectileMotionTypes.Linear:
                    projectile.SetLinearMotion(direction);
                    break;

                case ProjectileMotionTypes.LinearCardinalToTarget:
                    projectile.SetLinearCardinalToTargetMotion(direction);
                    break;

                case ProjectileMotionTypes.LinearToTarget:
                    projectile.SetLinearMotion(direction);
                    break;

                case ProjectileMotionTypes.DetectLinearToTarget:
                    projectile.SetDetectLinearToTargetMotion();
                    break;

                case ProjectileMotionTypes.Easing:
                    if (TargetVital != null)
                    {
                        projectile.SetEasingMotion(TargetVital.position);
                    }

                    break;

                case ProjectileMotionTypes.Physics:
                    projectile.SetPhysicsMotion(FacingRightAtLaunch);
                    break;

                case ProjectileMotionTypes.HomingLinear:
                    if (TargetVital != null)
                    {
                        projectile.SetHomingLinearMotion();
                    }
                    else
                    {
                        projectile.SetLinearMotion(direction);
                    }

                    break;

                case ProjectileMotionTypes.Homing:
                    if (TargetVital != null)
                    {
                        projectile.SetHomingMotion();
                    }
                    else
                    {
                        projectile.SetLinearMotion(direction);
                    }

                    break;

                case ProjectileMotionTypes.DetectHoming:
                    projectile.SetDetectHomingMotion();
                    break;

                case ProjectileMotionTypes.Raycast:
                    projectile.SetRaycastMotion(direction);
                    break;

                case ProjectileMotionTypes.OnTheSpot:
                    projectile.SetOnTheSpotMotion();
                    break;

                case ProjectileMotionTypes.OnTheGround:
                    projectile.SetOnTheGroundMotion();
                    break;

                case ProjectileMotionTypes.OnTheTarget:
                    projectile.SetOnTheTargetMotion();
                    break;

                case ProjectileMotionTypes.OnTheTargetGround:
                    projectile.SetOnTheTargetGroundMotion();
                    break;

                case ProjectileMotionTypes.ReturnToOwner:
                    projectile.SetReturnToOwner();
                    break;

                default:
                    Log.Error("발사체의 모션을 설정할 수 없습니다. {0}, {1}", LogString.ToLogString(projectile.ProjectileName), m_motionType);
                    break;
            }

            projectile.StopMoveInDelayTime();
        }

        private void SpawnedProjectileSetDirectionIfLinearCarinalToTarget()
        {
            // This resets the direction on every shot of the launch. Every index reads it
            // through GetDirectionToTarget.
            if (m_motionType != ProjectileMotionTypes.LinearCardinalToTarget)
            {
                return;
            }

            directionsToTarget.Clear();
            // Needs m_reservedPositionGroup to be non-null. A Direction other than the four listed
            // leaves the list empty, so the projectile gets Vector3.zero.
            if (m_reservedPositionGroup.Direction == Directions.Up)
            {
                directionsToTarget.Add(UnityEngine.Vector3.up);
            }
            else if (m_reservedPositionGroup.Direction == Directions.Down)
            {
                directionsToTarget.Add(UnityEngine.Vector3.down);
            }
            else if (m_reservedPositionGroup.Direction == Directions.Left)
            {
                directionsToTarget.Add(UnityEngine.Vector3.left);
            }
            else if (m_reservedPositionGroup.Direction == Directions.Right)
            {
                directionsToTarget.Add(UnityEngine.Vector3.right);
            }
        }

        /// <summary>
        /// Reserved offsets pick a group for this launch and shuffle it. When
        /// m_reservedPositionGroups is null, the previously picked group stays in use. For other
        /// offsets, a group that is already set is only reported as an error.
        /// </summary>
        private void PickPositionGroup()
        {
            ProjectileSpawnOffsets spawnOffset = SpawnOffset;
            if (spawnOffset == ProjectileSpawnOffsets.Reserved || spawnOffset == ProjectileSpawnOffsets.ReservedCircular ||
                spawnOffset == ProjectileSpawnOffsets.ReservedRandom)
            {
                if (m_reservedPositionGroups != null)
                {
                    m_reservedPositionGroup = m_reservedPositionGroups.Pick();
                }

                if (m_reservedPositionGroup != null)
                {
                    m_reservedPositionGroup.Shuffle();
                }
            }
            else
            {
                if (m_reservedPositionGroup != null)
                {
                    Log.Error("예약된 위치를 사용하는 발사체에 Position Groups가 설정되어있습니다. {0}",
                        LogString.ToLogString(DataHitmark.ProjectileName));
                }
            }
        }

        /// <summary>
        /// Returns without touching m_reservedPositions when there is no group, so the positions
        /// from the last launch that had a group stay in the list. Point, Box, Raycast and Parent
        /// offsets add nothing, so GetSpawnPosition calculates them for each projectile instead.
        /// </summary>
        private void SetSpawnPositions(int count)
        {
            if (m_reservedPositionGroup == null)
            {
                return;
            }

            m_reservedPositions.Clear();

            var localDirection = FacingRightAtLaunch ? UnityEngine.Vector3.right : UnityEngine.Vector3.left;
            for (var i = 0; i < count; ++i)
            {
                switch (SpawnOffset)
                {
                    case ProjectileSpawnOffsets.IntervalPoints:
                        if (projectileData.PointsInterval > 0)
                        {
                            // For example, PointsInterval 1.5 facing left at i = 2 gives position
                            // + (-3, 0, 0).
                            m_reservedPositions.Add(position + localDirection * projectileData.PointsInterval * i);
                        }
                        else
                        {
                            m_reservedPositions.Add(position);
                        }

                        break;

                    case ProjectileSpawnOffsets.Reserved:
                        m_reservedPositions.Add(m_reservedPositionGroup.FindPositionAt(i));
                        break;

                    case ProjectileSpawnOffsets.ReservedCircular:
                        m_reservedPositions.Add(m_reservedPositionGroup.GetCurrentPoint());
                        break;

                    case ProjectileSpawnOffsets.ReservedRandom:
                        m_reservedPositions.Add(m_reservedPositionGroup.PickPosition());
                        break;
                }
            }
        }

        private void SetProjectileParent(Projectile projectile)
        {
            if (Owner != null && Owner.transform != null)
            {
                projectile.transform.SetParent(Owner.transform);
                projectile.transform.localPosition = UnityEngine.Vector3.zero;
            }
            else
            {
                projectile.position = position;
            }
        }

        /// <summary>
        /// Calculates a spawn point when no reserved position exists for the index. Offsets not
        /// listed fall back to this entity's position.
        /// </summary>
        private UnityEngine.Vector3 GetSpawnPosition(Projectile projectile, int index)
        {
            switch (SpawnOffset)
            {
                case ProjectileSpawnOffsets.Point:
                    return position;

                case ProjectileSpawnOffsets.IntervalPoints:
                    if (projectileData.PointsInterval > 0)
                    {
                        var localDirection = FacingRightAtLaunch ? UnityEngine.Vector3.right : UnityEngine.Vector3.left;
                        return position + localDirection * projectileData.PointsInterval * index;
                    }
                    else
                    {
                        return position;
                    }

                case ProjectileSpawnOffsets.Box:
                    return GetSpawnPositionWithRandomOffset();

                case ProjectileSpawnOffsets.Reserved:
                    return FindReservedPositionAt(index);

                case ProjectileSpawnOffsets.ReservedCircular:
                    return FindReservedCurrentPosition();

                case ProjectileSpawnOffsets.ReservedRandom:
                    return FindReservedPickPosition();

                case ProjectileSpawnOffsets.Raycast:
                    return GetSpawnPositionWithRaycast(projectile);

                default:
                    return position;
            }
        }

        /// <summary>
        /// Random.Range on floats includes both ends, so BoxWidth 1 places x anywhere from -1 to 1,
        /// a total width of 2.
        /// </summary>
        private UnityEngine.Vector3 GetSpawnPositionWithRandomOffset()
        {
            var offsetX = UnityEngine.Random.Range(-projectileData.BoxWidth, projectileData.BoxWidth);
            var offsetY = UnityEngine.Random.Range(-projectileData.BoxHeight, projectileData.BoxHeight);

            return position + new UnityEngine.Vector3(offsetX, offsetY);
        }

        /// <summary>
        /// Returns this entity's position when no group is picked; the two helpers below fall back
        /// the same way.
        /// </summary>
        private UnityEngine.Vector3 FindReservedPositionAt(int index)
        {
            if (m_reservedPositionGroup != null)
            {
                return m_reservedPositionGroup.FindPositionAt(index);
            }

            return position;
        }

        private UnityEngine.Vector3 FindReservedCurrentPosition()
        {
            if (m_reservedPositionGroup != null)
            {
                return m_reservedPositionGroup.GetCurrentPoint();
            }

            return position;
        }

        private UnityEngine.Vector3 FindReservedPickPosition()
        {
            if (m_reservedPositionGroup != null)
            {
                return m_reservedPositionGroup.PickPosition();
            }

            return position;
        }

        /// <summary>
        /// On a hit, backs off from the hit point against the ray by the collider height plus 0.2.
        /// For example, casting down onto y = 0 with height 1 spawns at y = 1.2. A miss spawns at
        /// the end of the ray.
        /// </summary>
        private UnityEngine.Vector3 GetSpawnPositionWithRaycast(Projectile projectile)
        {
            var direction = GetRaycastDirection(projectileData.RaycastDirection);
            var distance = projectileData.RaycastDistance;
            var layerMask = GameLayer.Mask.ConcatMask(projectileData.CollisionLayer);
            var hit = UnityEngine.Physics2D.Raycast(position, direction, distance, layerMask);

            if (hit.collider != null)
            {
                var spawnHeight = projectile.ColliderHeight + 0.2f;
                return (UnityEngine.Vector3)hit.point + -direction * spawnHeight;
            }

            return position + direction * distance;
        }

        /// <summary>
        /// Unlisted directions give Vector3.zero, so the raycast spawn then starts and ends at this
        /// entity's position.
        /// </summary>
        private UnityEngine.Vector3 GetRaycastDirection(Directions direction)
        {
            switch (direction)
            {
                case Directions.Up:
                    return UnityEngine.Vector3.up;

                case Directions.Down:
                    return UnityEngine.Vector3.down;

                case Directions.Left:
                    return UnityEngine.Vector3.left;

                case Directions.Right:
                    return UnityEngine.Vector3.right;

                default:
                    return UnityEngine.Vector3.zero;
            }
        }

        /// <summary>
        /// Only owner-linked projectiles are tracked, and the Contains check keeps the same
        /// projectile from being added or subscribed twice.
        /// </summary>
        private void RegisterSpawnedProjectile(Projectile projectile)
        {
            if (projectileData == null)
            {
                return;
            }

            if (projectileData.IsLinkedToOwner)
            {
                if (!m_spawnedProjectiles.Contains(projectile))
                {
                    m_spawnedProjectiles.Add(projectile);
                    projectile.RegisterDespawnEvent(UnregisterSpawnedProjectile);
                }
            }
        }

        /// <summary>
        /// Removes the projectile and its callback once, so a repeated despawn event does nothing.
        /// </summary>
        private void UnregisterSpawnedProjectile(Projectile projectile)
        {
            if (projectileData == null)
            {
                return;
            }

            if (projectileData.IsLinkedToOwner)
            {
                if (m_spawnedProjectiles.Contains(projectile))
                {
                    m_spawnedProjectiles.Remove(projectile);
                    projectile.UnregisterDespawnEvent(UnregisterSpawnedProjectile);
                }
            }
        }

        /// <summary>
        /// Loops from the end, so removals made by the despawn callback from
        /// RegisterSpawnedProjectile during the loop don't skip entries.
        /// </summary>
        private void DespawnRegisteredProjectile()
        {
            if (projectileData == null)
            {
                return;
            }

            if (projectileData.IsLinkedToOwner)
            {
                for (int i = m_spawnedProjectiles.Count - 1; i >= 0; --i)
                {
                    m_spawnedProjectiles[i].Despawn();
                }
            }
        }

        /// <summary>
        /// Only ForceReturn projectiles are registered with the owner's trace system, under the
        /// hitmark's attack method. A missing owner, trace system or data is skipped.
        /// </summary>
        private void RegisterProjectileInTrace(Projectile projectile)
        {
            if (Owner == null)
            {
                return;
            }

            if (Owner.projectileTraceSystem == null)
            {
                return;
            }

            if (projectileData == null)
            {
                return;
            }

            if (projectileData.ForceReturn)
            {
                Owner.projectileTraceSystem.RegisterProjectile(projectile, DataHitmark.AttackMethod);
            }
        }

        #region Log

        /// <summary>
        /// Routes messages through AssetManager under the Projectile log category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            ObmeRix.Data.AssetManager.LogInfo(LogInfoTypes.Projectile, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            ObmeRix.Data.AssetManager.LogWarning(LogInfoTypes.Projectile, format, args);
        }

        #endregion
    }
}
