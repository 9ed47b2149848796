/*
 * Holds one row of projectile configuration: collision and damage layers, spawn and launch
 * pattern, movement, lifetime and range, detection or homing area, a result per event, and prefab
 * and effect names. Layer masks, per-level additions, detect characters and two detection vectors
 * arrive as strings. ParseData turns them into arrays and Vector2 values, derives TID from Name
 * and builds the two rigid force vectors. ParseData must run before GetKey or those fields are
 * relied on. Clone returns a shallow copy, and GetPrefabNameWithCoreType derives a variant prefab
 * name from PrefabName.
 */
using System;
using UnityEngine;

namespace ObmeRix.Data
{
    /// <summary>
    /// [Serializable] with public fields lets Unity serialize the whole row, raw string columns
    /// included.
    /// </summary>
    [Serializable]
    public class ProjectileData : IData<int>
    {
        /// <summary>
        /// Overwritten from Name in ParseData, so GetKey returns a value tied to Name only after
        /// parsing.
        /// </summary>
        public int TID;                                         // 프로젝탈 번호
        public ProjectileNames Name;                            // 프로젝탈 이름
        public ProjectileTypes Type;                            // 프로젝탈 타입

        public HitmarkNames Hitmark;                            // 프로젝탈의 히트마크
        public HitmarkNames AnotherHitmark;                     // 착탄 후 발동할 히트마크
        public HitmarkNames ReturnHitmark;                      // 투사체 회수 시 발동할 히트마크

        /// <summary>
        /// Filled in ParseData from DamageMask, EraseMask and CollisionMask respectively; until
        /// then each is the constructor's one-element array holding the default GameMasks value.
        /// </summary>
        public GameMasks[] DamageLayer;
        public GameMasks[] EraseLayer;
        public GameMasks[] CollisionLayer;

        public GameTags CollisionTag;                           // 충돌 시 착탄 처리할 태그
        public GameTags IgnoreCollisionTag;                     // 충돌 시 무시할 태그

        public int CollisionCount;                              // 충돌 횟수

        /// <summary>
        /// Raw text for the three layer arrays above; Clone copies these strings along with the
        /// parsed arrays.
        /// </summary>
        public string DamageMask;
        public string EraseMask;
        public string CollisionMask;

        public bool GroundCheck;                                // 착탄 시 지면에 남게 할 것인가?
        public float GroundCheckDistance;
        public bool GroundCheckOnSpawn;                         // 발사 하자마자 착탄할 것인가?

        public bool ForceReturn;                                // 강제로 되돌아갈 것인가? 

        public bool IsAttackOnSpawn;                            // 시전자가 범위 내에 있을 경우, 발사와 동시에 발동시킬 것인가?
        public bool IsAttackOnHit;
        public bool IsThrough;
        public int ThroughMaxCount;

        public bool IsFirstChain;
        public bool IsAnotherChain;
        public RegisterTargetTypes RegisterTargetType;

        public int ChainCount;                                  // 체인 횟수

        public bool DeactivePhysicsOnDestroy;                   // 파괴될 때 비활성화 할 것인가? (때때로 Destroy에서 비활성화 할 수 없는 물리 작용 때문에 비활성화 하기 위함)
        public bool DeactivePhysicsOnDespawn;                   // 회수될 때 비활성화 할 것인가? (물리 작용을 비활성화 시킴. 이로 인하여 착탄 로직이 처리 안 될 수 있음)
        public bool IsIgnoreParrying;                           // 패링에 무시되는가?

        public float Speed;                                     // 이동 속도
        /// <summary>
        /// AddSpeed_, AddDistance_, AddTimes_ and AddCountAtTime_ are the raw columns behind the
        /// matching arrays; Clone copies only the arrays, not these strings.
        /// </summary>
        public string AddSpeed_;
        public float[] AddSpeed;                                // 추가 이동
        public float Acceleration;                              // 가속

        public float DelayTime;                                 // 생성 시간

        public float LifeTime;                                  // 지속 시간
        public float AddLifeTime;                               // 추가 지속 시간
        public float Distance;                                  // 사정거리
        public string AddDistance_;
        public float[] AddDistance;                             // 추가 사정거리

        /// <summary>
        /// One ProjectileResults value per event named in the field; this class only stores them
        /// and acts on none.
        /// </summary>
        public ProjectileResults TimeResult;
        public ProjectileResults DistanceResult;
        public ProjectileResults DamageResult;
        public ProjectileResults EraseResult;
        public ProjectileResults CollisionResult;
        public ProjectileResults LandingResult;
        public ProjectileResults InAirResult;
        public ProjectileResults AttackResult;

        public bool IsLinkedToOwner;                            // 시전자의 행동에 따름

        public DetectTypes DetectType;                          // 범위 탐지 타입
        public bool IgnoreDetectSelf;

        public TargetSelections HomingTarget;                   // 유도 대상
        public float DetectAngle;                               // (부채꼴)
        public DetectAreaTypes DetectAreaType;                  // (박스)

        public float DetectDistance;                            // (원) 반경, (박스) 높이, (라인) 길이
        public float DetectMinDistance;

        /// <summary>
        /// Raw text parsed into DetectAreaOffset and DetectBoxSize in ParseData with Vector2.zero
        /// as the second argument; Clone copies the vectors but not these strings.
        /// </summary>
        public string DetectAreaOffset_;
        public string DetectBoxSize_;
        public Vector2 DetectAreaOffset;                        // (박스) 탐지 영역 오프셋
        public Vector2 DetectBoxSize;                           // (박스) 탐지 각 사각형의 크기

        public CharacterTypes[] DetectCharacter;
        /// <summary>
        /// Raw column for DetectCharacter; unlike most raw strings here, Clone copies it.
        /// </summary>
        public string DetectCharacter_;
        public DetectPriorityTypes DetectPriority;


        public ProjectileLaunchTypes LaunchType;                // 발사 방식 (직선 발사 체의 경우)

        /// <summary>
        /// Times, CountAtTime and their Add arrays are stored as given; nothing in this class
        /// combines them.
        /// </summary>
        public int Times;                                       // 발사 횟수
        public string AddTimes_;
        public int[] AddTimes;                                  // 추가 발사 횟수

        public float Interval;                                  // 간격
        public int CountAtTime;                                 // 한번에 발사될 개수
        public string AddCountAtTime_;
        public int[] AddCountAtTime;                            // 추가 발사될 개수

        public ProjectileSpawnOffsets SpawnOffset;              // 발사체가 생성될 위치 오프셋

        public float BoxWidth;                                  // (박스) 가로
        public float BoxHeight;                                 // (박스) 세로
        public float PointsInterval;                            // (박스) 생성 간격

        public Directions RaycastDirection;                     // (박스) 레이저 방향
        public float RaycastDistance;                           // (박스) 레이저 길이

        public float Angle;
        public float MaxAngle;                                  // (부채꼴, 타원) 최대 각도
        public float SymmetryAngle;                             // (부채꼴) 대칭 각도 (홀수에서 대칭 시, 가운데의 각도)

        public float AngleInterval;                             // (부채꼴, 타원) 각도 간격

        public int AngleIntervalCount;                          // (부채꼴, 타원) 각도 간격으로 어느 정도의 범위의 발사체들에게 각도를 부여할 것인지

        public AngleApplications AngleApplication;              // 각도 인덱스에 따른 발사체 각도 부여 종류

        public ProjectileMotionTypes MotionType;                // 발사체 움직임 종류
        public ProjectileMotionTypes MotionType2;               // 발사체 움직임 종류2

        public Easing.Type EasingX;
        public Easing.Type EasingY;

        public float GravityRate;                               // (역동적 움직임) 중력 비율

        public float RigidForceX;                               // (역동적 움직임) 발사될 때 발사체에 가해질 최소 힘
        public float RigidForceY;
        public float RigidMaxForceX;                            // (역동적 움직임) 발사될 때 발사체에 가해질 최대 힘
        public float RigidMaxForceY;

        public float RotateMinSpeed;                            // 회전 최소 속도
        public float RotateMaxSpeed;                            // 회전 최대 속도

        public ProjectileHomingDirections HomingDirection;      // 유도 방향

        public string PrefabName;                               // 발사체 프리팹
        public string SpawnVFX;                                 // 발사체 생성 VFX

        /// <summary>
        /// Assembled in ParseData from RigidForceX and RigidForceY, and RigidMaxForce below
        /// likewise from the max components; Clone copies both the vectors and their components.
        /// </summary>
        public Vector2 RigidForce;

        public Vector2 RigidMaxForce;


        /// <summary>
        /// Gives all eight array fields one-element arrays holding default values, so they are
        /// non-null even on an unparsed instance.
        /// </summary>
        public ProjectileData()
        {
            AddSpeed = new float[1];
            AddTimes = new int[1];
            AddCountAtTime = new int[1];
            AddDistance = new float[1];
            DamageLayer = new GameMasks[1];
            EraseLayer = new GameMasks[1];
            CollisionLayer = new GameMasks[1];
            DetectCharacter = new CharacterTypes[1];
        }

        public int GetKey()
        {
            return TID;
        }

        /// <summary>
        /// Turns loaded columns into runtime values; run it once after the raw fields are filled,
        /// since GetKey, the rigid forces and every array or vector built from a string depend on
        /// it.
        /// </summary>
        public void ParseData()
        {
            TID = BitConvert.Enum32ToInt(Name);
            // Vector2 is a value type, so RigidForce holds its own copy; later changes to
            // RigidForceX or RigidForceY do not reach it until ParseData runs again.
            RigidForce = new Vector2(RigidForceX, RigidForceY);
            RigidMaxForce = new Vector2(RigidMaxForceX, RigidMaxForceY);

            // Each conversion is handed a fresh one-element array as its second argument, and its
            // result replaces the constructor's array.
            AddSpeed = DataConverter.ToFloatArray(AddSpeed_, new float[1]);
            AddTimes = DataConverter.ToIntArray(AddTimes_, new int[1]);
            AddCountAtTime = DataConverter.ToIntArray(AddCountAtTime_, new int[1]);
            AddDistance = DataConverter.ToFloatArray(AddDistance_, new float[1]);

            // The names differ (DamageMask feeds DamageLayer, EraseMask feeds EraseLayer,
            // CollisionMask feeds CollisionLayer), but the pairing is one to one.
            DamageLayer = DataConverter.ToEnumArray(DamageMask, new GameMasks[1]);
            EraseLayer = DataConverter.ToEnumArray(EraseMask, new GameMasks[1]);
            CollisionLayer = DataConverter.ToEnumArray(CollisionMask, new GameMasks[1]);

            // Both vectors get Vector2.zero as the second argument of the conversion.
            DetectAreaOffset = DataConverter.ToVector2(DetectAreaOffset_, Vector2.zero);
            DetectCharacter = DataConverter.ToEnumArray(DetectCharacter_, new CharacterTypes[1]);
            DetectBoxSize = DataConverter.ToVector2(DetectBoxSize_, Vector2.zero);
        }

        /// <summary>
        /// Copies field by field: arrays are shared by reference with the source, so changing an
        /// element through the clone also changes the original, while vectors and value fields are
        /// copied.
        /// </summary>
        public ProjectileData Clone()
        {
            ProjectileData clone = new ProjectileData
            {
                TID = TID,
                Name = Name,
                Type = Type,
                Hitmark = Hitmark,
                AnotherHitmark = AnotherHitmark,
                ReturnHitmark = ReturnHitmark,
                DamageMask = DamageMask,
                DamageLayer = DamageLayer,
                EraseMask = EraseMask,
                EraseLayer = EraseLayer,
                CollisionMask = CollisionMask,
                CollisionLayer = CollisionLayer,

                CollisionTag = CollisionTag,
                IgnoreCollisionTag = IgnoreCollisionTag,
                CollisionCount = CollisionCount,

                GroundCheck = GroundCheck,
                GroundCheckDistance = GroundCheckDistance,
                GroundCheckOnSpawn = GroundCheckOnSpawn,

                ForceReturn = ForceReturn,

                IsAttackOnSpawn = IsAttackOnSpawn,
                IsAttackOnHit = IsAttackOnHit,
                IsThrough = IsThrough,
                ThroughMaxCount = ThroughMaxCount,
                IsFirstChain = IsFirstChain,
                IsAnotherChain = IsAnotherChain,
                RegisterTargetType = RegisterTargetType,
                ChainCount = ChainCount,

                DeactivePhysicsOnDestroy = DeactivePhysicsOnDestroy,
                DeactivePhysicsOnDespawn = DeactivePhysicsOnDespawn,
                IsIgnoreParrying = IsIgnoreParrying,

                Speed = Speed,
                AddSpeed = AddSpeed,

                Acceleration = Acceleration,

                DelayTime = DelayTime,

                LifeTime = LifeTime,
                AddLifeTime = AddLifeTime,
                Distance = Distance,
                AddDistance = AddDistance,

                TimeResult = TimeResult,
                DistanceResult = DistanceResult,
                DamageResult = DamageResult,
                EraseResult = EraseResult,
                CollisionResult = CollisionResult,
                LandingResult = LandingResult,
                InAirResult = InAirResult,
                AttackResult = AttackResult,

                IsLinkedToOwner = IsLinkedToOwner,

                DetectType = DetectType,
                IgnoreDetectSelf = IgnoreDetectSelf,
                HomingTarget = HomingTarget,
                DetectAngle = DetectAngle,
                DetectAreaType = DetectAreaType,

                DetectDistance = DetectDistance,
                DetectMinDistance = DetectMinDistance,

                DetectAreaOffset = DetectAreaOffset,
                DetectBoxSize = DetectBoxSize,

                DetectCharacter = DetectCharacter,
                DetectCharacter_ = DetectCharacter_,
                DetectPriority = DetectPriority,

                LaunchType = LaunchType,

                Times = Times,
                AddTimes = AddTimes,

                Interval = Interval,
                CountAtTime = CountAtTime,
                AddCountAtTime = AddCountAtTime,

                SpawnOffset = SpawnOffset,

                BoxWidth = BoxWidth,
                BoxHeight = BoxHeight,
                PointsInterval = PointsInterval,

                RaycastDirection = RaycastDirection,
                RaycastDistance = RaycastDistance,

                Angle = Angle,
                MaxAngle = MaxAngle,
                SymmetryAngle = SymmetryAngle,

                AngleInterval = AngleInterval,
                AngleIntervalCount = AngleIntervalCount,
                AngleApplication = AngleApplication,

                MotionType = MotionType,
                MotionType2 = MotionType2,

                EasingX = EasingX,
                EasingY = EasingY,

                GravityRate = GravityRate,

                RigidForceX = RigidForceX,
                RigidForceY = RigidForceY,
                RigidForce = RigidForce,
                RigidMaxForceX = RigidMaxForceX,
                RigidMaxForceY = RigidMaxForceY,
                RigidMaxForce = RigidMaxForce,

                RotateMinSpeed = RotateMinSpeed,
                RotateMaxSpeed = RotateMaxSpeed,

                HomingDirection = HomingDirection,

                PrefabName = PrefabName,
                SpawnVFX = SpawnVFX,
            };

            return clone;
        }

        /// <summary>
        /// Returns the prefab to load for a core type. CoreTypes.None gives the plain name, any
        /// other value appends an underscore and the lowercased enum member name, and the result is
        /// null when no prefab is set.
        /// </summary>
        public string GetPrefabNameWithCoreType(CoreTypes coreType)
        {
            // A null or empty PrefabName, or exactly "None" (case-sensitive), means no prefab, and
            // the method falls through to return null.
            if (string.IsNullOrEmpty(PrefabName) == false && PrefabName.Equals("None") == false)
            {
                string prefabName = null;

                switch (coreType)
                {
                    case CoreTypes.None:
                        prefabName = PrefabName;
                        break;

                    // ToString gives the enum member name and ToLower lowercases it with the
                    // current culture, so PrefabName "Bolt" becomes "Bolt_" followed by that
                    // lowercased name.
                    default:
                        prefabName = string.Format("{0}_{1}", PrefabName, coreType.ToString().ToLower());
                        break;
                }

                return prefabName;
            }

            return null;
        }
    }
}
