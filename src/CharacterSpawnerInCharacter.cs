/*
 * Keeps a pool of summoned characters for a parent Character. It picks a monster name at random,
 * spawns that prefab at a computed position and facing, and one frame later registers the new
 * character, hooks its death and plays its spawn animation. StartSpawn drives one attempt through
 * ProcessSpawn, which tries the elite list first, then the normal list, and checks SpawnMaxCount
 * against the registered list. Deaths remove characters from that list and raise the single die
 * event set through RegisterOnDieCharacterEvent. While the spawner is registered for global
 * events, player stat events can raise the cap or add ninja variants to Monsters.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    public class CharacterSpawnerInCharacter : XBehaviour, ICharacterSpawner {
        public Character owner;             // 소환을 실행하는 캐릭터
        public AttackSpawnEntity attackEntity;      // 어택 엔티티로 소환할 경우 설정

        /// <summary>
        /// When set, spawn positions come from this group and facing comes from its current scale.
        /// When null, RandomSpawnAreaSize and localScale are used instead.
        /// </summary>
        public PositionGroup SpawnPositionGroup;
        /// <summary>
        /// Cap on registered characters. TrySpawn and TryEliteSpawn compare it against the
        /// registered list, which only grows a frame after each spawn.
        /// </summary>
        public int SpawnMaxCount;
        /// <summary>
        /// When true, the normal spawn skips the cap check and instead kills the oldest registered
        /// character before spawning once the list is full. Elite spawns still respect the cap.
        /// </summary>
        public bool ForceDespawnOnSpawn;
        /// <summary>
        /// Normal spawn pool, picked uniformly at random. SetMonsters and player stat events can
        /// rewrite it.
        /// </summary>
        public CharacterNames[] Monsters;
        /// <summary>
        /// Checked before Monsters on every attempt, so a non-empty list here takes precedence
        /// while the list is under the cap.
        /// </summary>
        public CharacterNames[] EliteMonsters;
        public float SpawnDelayTime;
        /// <summary>
        /// Half extents of the random box around position. For example, (2, 1) gives x in [-2, 2]
        /// and y in [-1, 1]. Zero on both axes disables it.
        /// </summary>
        public Vector2 RandomSpawnAreaSize;

        public bool UseFollowOnSpawn;
        public Transform FollowPoint;
        public bool UseFollowPosition;
        public float MinDistanceToOwner;
        public XEvent OnFollowCompletedCallback;

        /// <summary>
        /// Holds the listener added by the latest RegisterOnDieCharacterEvent call, because that
        /// method replaces the event each time.
        /// </summary>
        private XEvent OnDiedCallback;

        /// <summary>
        /// Registered spawns in registration order. Index 0 is the oldest; it is what
        /// SpawnedCharacter returns and what ForceDespawn kills.
        /// </summary>
        [SerializeField]
        private List<Character> spawnedCharacters = new List<Character>();

        public Character SpawnedCharacter {
            get {
                if (spawnedCharacters != null && spawnedCharacters.Count > 0) {
                    return spawnedCharacters[0];
                }
                return null;
            }
        }

        protected override void OnInit() {
            base.OnInit();
            // Owner and attack entity are found by walking up the hierarchy, so this component
            // must sit under a Character. SetMonsters and the stat handler read the owner's stats.
            owner = this.FindFirstParentCompnent<Character>();
            if (owner == null) {
                Log.Error("Character Spawner In Character`s Owner is null. {0}", this.GetHierarchyPath());
            }
            attackEntity = this.FindFirstParentCompnent<AttackSpawnEntity>();
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();
            GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_UPDATED, OnPlayerCharacterStatUpdated);
            GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnPlayerCharacterStatUpdated);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();
            GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnPlayerCharacterStatUpdated);
            GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_UPDATED, OnPlayerCharacterStatUpdated);
        }

        /// <summary>
        /// Both the stat-added and stat-updated events land here. Only the three ninja-related
        /// stats change anything.
        /// </summary>
        void OnPlayerCharacterStatUpdated(StatNames statName) {
            switch (statName) {
                case StatNames.SummonNinjaMaxCount:
                    CharacterNames[] characterNames = Monsters;
                    // Raises the cap from the owner's stat only when melee ninjas are in the pool,
                    // so other summon lists keep their configured cap.
                    List<CharacterNames> temp = CollectionGenericEx<CharacterNames>.ToList(characterNames);
                    if (temp.Contains(CharacterNames.MeleeNinja)) {
                        SpawnMaxCount = owner.statSystem.FindValueToInt(StatNames.SummonNinjaMaxCount);
                    }
                    break;
                case StatNames.SummonRangeNinja:
                    characterNames = Monsters;
                    temp = CollectionGenericEx<CharacterNames>.ToList(characterNames);
                    // The containment check keeps repeated stat events from adding the same
                    // variant twice.
                    if (temp.Contains(CharacterNames.RangeNinja) == false) {
                        temp.Add(CharacterNames.RangeNinja);
                        Monsters = temp.ToArray();
                    }
                    break;
                case StatNames.SummonDashNinja:
                    characterNames = Monsters;
                    temp = CollectionGenericEx<CharacterNames>.ToList(characterNames);
                    if (temp.Contains(CharacterNames.DashNinja) == false) {
                        temp.Add(CharacterNames.DashNinja);
                        Monsters = temp.ToArray();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expands the Ninja placeholder into the concrete variants the owner has stats for. For
        /// example, [Ninja] with SummonMeleeNinja and SummonDashNinja stats becomes [MeleeNinja,
        /// DashNinja], and the cap is read from SummonNinjaMaxCount.
        /// </summary>
        public void SetMonsters(CharacterNames[] characterNames) {
            List<CharacterNames> temp = CollectionGenericEx<CharacterNames>.ToList(characterNames);
            if (temp.Contains(CharacterNames.Ninja)) {
                if (owner != null) {
                    if (owner.statSystem.ContainsKey(StatNames.SummonMeleeNinja)) {
                        temp.Add(CharacterNames.MeleeNinja);
                    }
                    if (owner.statSystem.ContainsKey(StatNames.SummonRangeNinja)) {
                        temp.Add(CharacterNames.RangeNinja);
                    }
                    if (owner.statSystem.ContainsKey(StatNames.SummonDashNinja)) {
                        temp.Add(CharacterNames.DashNinja);
                    }

                    SpawnMaxCount = owner.statSystem.FindValueToInt(StatNames.SummonNinjaMaxCount);

                    // Remove drops only the first Ninja entry and keeps the variants added above.
                    // If the owner has none of the three stats, the pool ends up with no ninja at
                    // all.
                    temp.Remove(CharacterNames.Ninja);
                } else {
                    Log.Error("owner is null. {0}", this.GetHierarchyPath());
                }
            }

            Monsters = temp.ToArray();
        }

        /// <summary>
        /// Validates a normal spawn without side effects. It returns false for a null or empty
        /// pool, or for a full list unless ForceDespawnOnSpawn is set.
        /// </summary>
        public bool TrySpawn() {
            if (Monsters == null) {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }
            if (Monsters.Length == 0) {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (ForceDespawnOnSpawn == false) {
                if (spawnedCharacters != null && spawnedCharacters.Count >= SpawnMaxCount) {
                    LogWarning("최대 수만큼의 캐릭터를 생성한 스포너입니다. count: {0}", spawnedCharacters.Count);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Relies on TrySpawn having passed, since PickSpawnCharacterName indexes Monsters
        /// directly. Position and facing are set at once, but registration waits a frame, so until
        /// then the count check does not see this character.
        /// </summary>
        public void DoSpawn() {
            CharacterNames spawnCharacterNames = PickSpawnCharacterName();
            string prefabName = spawnCharacterNames.ToString();
            if (string.IsNullOrEmpty(prefabName) == false) {
                Vector2 spawnPosition = GetSpawnPosition();
                // The enum name doubles as the prefab name.
                Character spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, spawnPosition);
                if (spawnedCharacter != null) {
                    bool facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);
                    CoroutineNextFrame(() => {
                        OnSpawnCharacter(spawnedCharacter);
                    });
                } else {
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", spawnCharacterNames.ToLogString());
                }
            } else {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", spawnCharacterNames.ToLogString());
            }
        }

        public bool TryEliteSpawn() {
            if (EliteMonsters == null) {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }
            if (EliteMonsters.Length == 0) {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (spawnedCharacters != null && spawnedCharacters.Count >= SpawnMaxCount) {
                LogWarning("최대 수만큼의 캐릭터를 생성한 스포너입니다. count: {0}", spawnedCharacters.Count);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Spawns at position directly rather than through GetSpawnPosition, so spawn groups and
        /// the random area do not apply to elites.
        /// </summary>
        public void DoEliteSpawn() {
            int roundIndex = Random.Range(0, EliteMonsters.Length);
            CharacterNames spawnCharacterNames = EliteMonsters[roundIndex];
            string prefabName = spawnCharacterNames.ToString();
            if (string.IsNullOrEmpty(prefabName) == false) {
                Character spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);
                if (spawnedCharacter != null) {
                    bool facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);
                    CoroutineNextFrame(() => {
                        OnSpawnCharacter(spawnedCharacter);
                    });
                } else {
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", spawnCharacterNames.ToLogString());
                }
            } else {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", spawnCharacterNames.ToLogString());
            }
        }

        public void StartSpawn() {
            StartCoroutine(ProcessSpawn(SpawnDelayTime));
        }

        /// <summary>
        /// A zero delay skips the wait, so the spawn happens in the same frame StartSpawn was
        /// called.
        /// </summary>
        IEnumerator ProcessSpawn(float delayTime) {
            if (Mathf.Approximately(0f, delayTime) == false) {
                yield return new WaitForSeconds(delayTime);
            }

            if (TryEliteSpawn()) {
                DoEliteSpawn();
            } else if (TrySpawn()) {
                // Only when forced and full: the oldest character is killed, and one fixed update
                // passes before the new one is spawned.
                if (ForceDespawnOnSpawn && spawnedCharacters.Count >= SpawnMaxCount) {
                    ForceDespawn();
                    yield return new WaitForFixedUpdate();
                }
                DoSpawn();
            } else {
                // Reached when both pools are empty, or when the list is full and forced despawn
                // is off.
                Log.Error("어떤 캐릭터도 생성하지 못했습니다. count: {0}", spawnedCharacters.Count);
            }
        }

        /// <summary>
        /// Registering before hooking the death callback lets the death handler find the character
        /// in the list.
        /// </summary>
        void OnSpawnCharacter(Character spawnedCharacter) {
            RegisterWithSpawnedCharacters(spawnedCharacter);
            RegisterDieCallback(spawnedCharacter);
            PlaySpawnAnimation(spawnedCharacter);
        }

        void ForceDespawn() {
            if (spawnedCharacters.Count > 0) {
                spawnedCharacters[0].MyVital.Suicide(null);
            }
        }

        /// <summary>
        /// Duplicate SIDs are rejected here, but OnSpawnCharacter still hooks the death callback.
        /// Such a character's death is then ignored, because it is not in the list.
        /// </summary>
        void RegisterWithSpawnedCharacters(Character spawnedCharacter) {
            int count = spawnedCharacters.Count;
            for (int i = 0; i < count; i++) {
                if (spawnedCharacters[i].SID == spawnedCharacter.SID) {
                    LogWarning("같은 SID를 가진 타겟 캐릭터는 캐릭터 스포너에 등록할 수 없습니다. {0}, {1}", spawnedCharacter.SID, spawnedCharacter.GetHierarchyPath());
                    return;
                }
            }

            LogInfo("캐릭터 스포너에 생성된 캐릭터를 등록합니다. {0}, {1}", spawnedCharacter.SID, spawnedCharacter.GetHierarchyPath());
            spawnedCharacters.Add(spawnedCharacter);
        }

        void RegisterDieCallback(Character spawnedCharacter) {
            if (spawnedCharacter != null) {
                spawnedCharacter.RegisterDieCallback(OnMonsterCharacterDied);
            }
        }

        void PlaySpawnAnimation(Character spawnedCharacter) {
            if (spawnedCharacter.characterAnimator != null) {
                spawnedCharacter.characterAnimator.AnimationSpawn();
            }
        }

        /// <summary>
        /// Deaths of characters that are not in the list, such as those forgotten by
        /// ClearRegisteredSpawnedCharacters, raise no event.
        /// </summary>
        void OnMonsterCharacterDied(Character diedCharacter) {
            if (spawnedCharacters.Contains(diedCharacter)) {
                spawnedCharacters.Remove(diedCharacter);
                LogInfo("등록된 몬스터 캐릭터가 사망했습니다. {0}({1})", diedCharacter.GetHierarchyPath(), diedCharacter.SID.ToString());
                CallbackSpawnedCharacterDied();
            }
        }

        /// <summary>
        /// Order of choice: the position group in local or world space, then the random area, then
        /// position itself. A group with neither shuffle nor circular mode also falls back to
        /// position.
        /// </summary>
        Vector2 GetSpawnPosition() {
            if (SpawnPositionGroup != null) {
                if (SpawnPositionGroup.UseLocalPosition) {
                    if (SpawnPositionGroup.UseShuffle) {  // Shuffle
                        // Shuffle is called only once the deck count reaches zero.
                        if (SpawnPositionGroup.DeckCount == 0) {
                            SpawnPositionGroup.Shuffle();
                        }
                        // Local mode treats the group's points as offsets from this spawner's
                        // transform.
                        return transform.position + SpawnPositionGroup.PickPosition();
                    } else if (SpawnPositionGroup.UseCircular) { // Circular
                        return transform.position + SpawnPositionGroup.GetCurrentPoint();
                    }
                } else {
                    if (SpawnPositionGroup.UseShuffle) {  // Shuffle
                        if (SpawnPositionGroup.DeckCount == 0) {
                            SpawnPositionGroup.Shuffle();
                        }
                        return SpawnPositionGroup.PickPosition();
                    } else if (SpawnPositionGroup.UseCircular) { // Circular
                        return SpawnPositionGroup.GetCurrentPoint();
                    }
                }
            } else {
                if (VectorEx.IsZero(RandomSpawnAreaSize) == false) {
                    float x = Random.Range(-RandomSpawnAreaSize.x, RandomSpawnAreaSize.x);
                    float y = Random.Range(-RandomSpawnAreaSize.y, RandomSpawnAreaSize.y);
                    return position + new Vector3(x, y);
                }
            }

            return position;
        }

        CharacterNames PickSpawnCharacterName() {
            int roundIndex = Random.Range(0, Monsters.Length);
            return Monsters[roundIndex];
        }

        /// <summary>
        /// With a group, an x scale of zero counts as facing right. Without one, a local x scale of
        /// zero counts as facing left.
        /// </summary>
        bool GetSpawnFacingRight() {
            if (SpawnPositionGroup != null) {
                return SpawnPositionGroup.GetCurrentScale().x >= 0f;
            } else {
                return localScale.x > 0f;
            }
        }

        /// <summary>
        /// Only forgets the references; the characters stay alive, and their later deaths are
        /// ignored.
        /// </summary>
        public void ClearRegisteredSpawnedCharacters() {
            spawnedCharacters.Clear();
        }

        /// <summary>
        /// Each call creates a new event, so any earlier action is dropped.
        /// </summary>
        public void RegisterOnDieCharacterEvent(UnityAction action) {
            OnDiedCallback = new XEvent();
            OnDiedCallback.AddListener(action);
        }

        void CallbackSpawnedCharacterDied() {
            if (OnDiedCallback != null) {
                OnDiedCallback.Invoke();
            }
        }

        void LogInfo(string format, params object[] args) {
            AssetManager.LogInfo(LogInfoTypes.Character, format, args);
        }

        void LogWarning(string format, params object[] args) {
            AssetManager.LogWarning(LogInfoTypes.Character, format, args);
        }
    }
}
