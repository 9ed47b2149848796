/*
 * Runs one stage's lifecycle. StartStage loads the stage asset, records the entry in GameApp.data,
 * places and spawns the player, and sets up the camera, HUD, room and monster spawners. For
 * in-game stages it also rebuilds the port, reward and door state from the saved progress flags,
 * so re-entering a stage shows the progress already made. After that, global events move the stage
 * forward: operating the port starts the battle, a room clear or a boss death ends the battle and
 * the stage and spawns the reward, and operating a showcase or treasure box picks door rewards or
 * opens the teleporter. Random reward picks are saved to progress data and reloaded later, so they
 * stay the same across re-entries. The handlers read the asset fields that StartStage fills, so
 * StartStage must succeed before any of these events arrive.
 */
using System.Collections;
using DG.Tweening;
using ObmeRix.Audio;
using ObmeRix.Data;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace ObmeRix
{
    /// <summary>
    /// Scene component whose public fields are assigned in the inspector; several of them are
    /// optional and are null-checked before use, while CoreShowCases and StageDoors are indexed
    /// without a check on the array itself.
    /// </summary>
    public class StageSystem : XBehaviour
    {
        /// <summary>
        /// Key for AssetManager.GetStageAsset, and also turned into an int TID with
        /// BitConvert.Enum32ToInt to compare against saved progress and the game-clear constant.
        /// </summary>
        public StageNames StageName;

        [SerializeField, ReadOnly]
        public string StageNameString;

        /// <summary>
        /// FormerlySerializedAs lets Unity load values saved under the old field name, so existing
        /// scenes keep their reference after the rename.
        /// </summary>
        [FormerlySerializedAs("Mediator")]
        public AudioBGMPlayer BGMPlayer;

        [SerializeField]
        public StageWall[] StageBoundaries;

        [FormerlySerializedAs("Player")]
        public PlayerCharacterSpawner PlayerCharacterSpawner;

        public MonsterSpawnerManager MonsterSpawnerManager;

        /// <summary>
        /// Index 0 is the default spawn point; index 1 is used when the previous stage is one of
        /// this stage's port stages.
        /// </summary>
        public PositionGroup PlayerCharacterSpawnerPositionGroup;

        public StagePort StagePort;

        /// <summary>
        /// Door i receives door reward candidate i, and door 0 is the one left unbroken when every
        /// door stage is cleared on a stage that leads to a door.
        /// </summary>
        public StageDoor[] StageDoors;

        public XRoom Room;

        /// <summary>
        /// Showcase i receives core i of the chosen core array; showcases beyond the array length
        /// are set to None and despawned.
        /// </summary>
        public CoreShowcase[] CoreShowCases;

        public TreasureBox TreasureBox;

        public HankOutside HankOutside;

        [FormerlySerializedAs("Teleporter")]
        public NPC StoryNPC;

        /// <summary>
        /// Set by LoadStageAsset during StartStage and dereferenced without null checks by the
        /// event handlers below.
        /// </summary>
        private StageAsset m_stageAsset;
        private StageAssetData m_stageAssetData;
        /// <summary>
        /// Read only when fresh door reward types or candidates must be picked, in
        /// PickDoorStageRewardTypeWithAsset and PickDoorStageRewardsWithAsset.
        /// </summary>
        private DesignatedStageAsset m_designatedAsset;

        /// <summary>
        /// Both the treasure box and the core showcase events go to OnStageRewardOperated, so
        /// either reward kind drives the same door and teleporter logic.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            GlobalEvent.Register(GlobalEventType.STAGE_PORT_OPERATE, OnRoomStarted);
            GlobalEvent<BattleTypes>.Register(GlobalEventType.BOSS_ROOM_STARTED, OnBossRoomStarted);
            GlobalEvent.Register(GlobalEventType.BATTLE_ROOM_CLEARED, OnRoomCleared);
            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
            GlobalEvent.Register(GlobalEventType.CORE_SHOWCASE_OPERATED, OnStageRewardOperated);
            GlobalEvent.Register(GlobalEventType.TREASUREBOX_OPERATED, OnStageRewardOperated);
        }

        /// <summary>
        /// Mirrors RegisterGlobalEvent pair for pair with the same event types and handlers, so
        /// that every subscription is removed.
        /// </summary>
        protected override void UnregisterGlobalEvent()
        {
            GlobalEvent.Unregister(GlobalEventType.STAGE_PORT_OPERATE, OnRoomStarted);
            GlobalEvent<BattleTypes>.Unregister(GlobalEventType.BOSS_ROOM_STARTED, OnBossRoomStarted);
            GlobalEvent.Unregister(GlobalEventType.BATTLE_ROOM_CLEARED, OnRoomCleared);
            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
            GlobalEvent.Unregister(GlobalEventType.CORE_SHOWCASE_OPERATED, OnStageRewardOperated);
            GlobalEvent.Unregister(GlobalEventType.TREASUREBOX_OPERATED, OnStageRewardOperated);
        }

        /// <summary>
        /// The order matters: assets load first, the spawner position is set before the spawn, the
        /// camera is configured before the cinematic, and the rewards are set up before the
        /// auto-spawns that read them.
        /// </summary>
        public void StartStage()
        {
            LogInfo("스테이지를 시작합니다. StageName: {0}", LogString.ToLogString(StageName));

            // If the stage asset is missing, the method stops after logging, before any data,
            // player or camera changes.
            if (!LoadStageAsset())
            {
                return;
            }

            // The bool result is ignored here; a null designated asset matters only when a fresh
            // door reward pick is needed.
            LoadDesignatedStageAsset();

            RegisterEnterStageInData();
            if (m_stageAsset.CheckIngameStage())
            {
                SetIngameChapterInData();
            }

            // Used objects are cleared only when the saved current stage differs from this one.
            // Re-entering the same stage therefore keeps its record of used objects.
            var stageTID = BitConvert.Enum32ToInt(StageName);
            if (GameApp.data.progress.CurrentStageTID != stageTID)
            {
                GameApp.data.progress.ClearUsedObjects();
                GameApp.data.progress.SetCurrentStageTID(stageTID);
            }

            // Boundaries are activated before the player spawns, so the walls exist when the
            // character appears.
            ActiveBoundaries();

            // This also moves the camera to the chosen spawn point, before the size, smoothness
            // and offset settings below.
            SetPlayerCharacterSpawnerPosition();
            SpawnPlayerCharacter();

            SetCameraSize(m_stageAssetData.CameraSize);
            SetFollowSmoothness(m_stageAssetData.CameraSmoothness);
            StartCinematicFade(m_stageAssetData.CinematicFadeDuration);
            UpdateCameraOffset(m_stageAssetData);
            SetStageDefaultCameraBoundaries();

            StartStageEnterCinematic();
            // SetupRoom writes the room's battle type into progress, and StartBattle later relies
            // on Room being set up.
            SetupRoom();
            SetupMonsterSpawners();

            // The port, reward and door setup runs only for in-game stages. SetupStageRewards must
            // come before AutoSpawnCoreShowcases and AutoSpawnTreasureBox, because those spawn
            // whatever core or currency it assigned.
            if (m_stageAsset.CheckIngameStage())
            {
                AutoUnlockStagePort();
                SetupStageRewards();
                AutoSpawnCoreShowcases();
                AutoSpawnTreasureBox();
                AutoSettingStageDoor();
                // Boss stages have no port to operate, so the battle starts as soon as the stage
                // is entered.
                if (m_stageAsset.CheckStageType(StageTypes.IngameStageBoss))
                {
                    StartBattle();
                }
            }

            PlayBGM(m_stageAsset.DefaultBGM);
            PlaySFX(m_stageAsset.SceneOpeningSFX);

            // IsStageStart is false on the first entry; OnStartStage sets it, so the
            // STAGE_FIRST_STARTED event fires only on that entry.
            if (!GameApp.data.progress.IsStageStart)
            {
                GameApp.data.progress.OnStartStage();
                SendGlobalEventOnStageStart(true);
            }
            else
            {
                SendGlobalEventOnStageStart(false);
            }
        }

        /// <summary>
        /// Reached from OnRoomCleared and OnBossCharacterDied, both right after EndBattle.
        /// STAGE_ENDED is sent before the clear is recorded, and the player is made invulnerable
        /// once the stage is over.
        /// </summary>
        private void EndStage()
        {
            LogInfo("스테이지를 끝냅니다. StageName: {0}", LogString.ToLogString(StageName));

            SendGlobalEventOnStageEnd();

            GameOption.SetPlayerInvulnerability(true);

            RegisterClearStageInData();
            // Raises the max difficulty only when this stage is the configured game-clear stage.
            SetMaxDifficultyInData();

            // Guarded so that a second end does not call OnEndStage again.
            if (!GameApp.data.progress.IsStageEnd)
            {
                GameApp.data.progress.OnEndStage();
            }
        }

        /// <summary>
        /// Called on port operation and directly for boss stages. Progress is marked as
        /// battle-started only when the battle has not already ended, so replaying Room.StartBattle
        /// on re-entry does not reset a finished battle.
        /// </summary>
        private void StartBattle()
        {
            LogInfo("전투를 시작합니다. StageName: {0}", LogString.ToLogString(StageName));
            if (Room != null)
            {
                Room.StartBattle();
            }

            if (!GameApp.data.progress.IsBattleEnd)
            {
                GameApp.data.progress.OnStartBattle();
            }
        }

        /// <summary>
        /// The reward spawns before the music change. A null ResultBGM makes ChangeBGM fade the
        /// music out.
        /// </summary>
        private void EndBattle()
        {
            LogInfo("전투를 종료합니다. StageName: {0}", LogString.ToLogString(StageName));
            SpawnReward();

            ChangeBGM(m_stageAsset.ResultBGM);

            GameApp.data.progress.OnEndBattle();
        }

        /// <summary>
        /// On success it sets GameApp.data.stage.CurrentStageTID and caches both the asset and its
        /// Data. On failure it returns false and leaves the fields unchanged.
        /// </summary>
        private bool LoadStageAsset()
        {
            StageAsset stageAsset = AssetManager.GetStageAsset(StageName);
            if (stageAsset != null)
            {
                GameApp.data.stage.CurrentStageTID = stageAsset.TID;
                m_stageAsset = stageAsset;
                m_stageAssetData = stageAsset.Data;
                return true;
            }

            Log.Error("StageSystem::LoadStageAsset() failed to load stage asset. stageName: {0}",
                GameApp.data.stage.CurrentStageName);
            return false;
        }

        private bool LoadDesignatedStageAsset()
        {
            DesignatedStageAsset designatedAsset = AssetManager.GetDesignatedStageAsset();
            if (designatedAsset != null)
            {
                m_designatedAsset = designatedAsset;
                return true;
            }

            Log.Error("StageSystem::LoadDesignatedStageAsset() failed to load designated stage asset.");
            return false;
        }

        private void RegisterEnterStageInData()
        {
            GameApp.data.stage.RegisterEnterStage();
        }

        private void RegisterClearStageInData()
        {
            GameApp.data.stage.RegisterClearStage();
        }

        private void ActiveBoundaries()
        {
            if (StageBoundaries != null)
            {
                for (int i = 0; i < StageBoundaries.Length; i++)
                {
                    StageBoundaries[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// The spawn point depends on the previous stage. For example, if PrevStageName is listed
        /// among this stage's port stages, the player appears at position 1; otherwise they appear
        /// at position 0. It returns early without moving the camera if the spawner or the position
        /// group is missing.
        /// </summary>
        private void SetPlayerCharacterSpawnerPosition()
        {
            if (this.PlayerCharacterSpawner == null)
            {
                return;
            }

            if (PlayerCharacterSpawnerPositionGroup == null)
            {
                return;
            }

            if (m_stageAssetData.ContainsPortStage(GameApp.data.stage.PrevStageName))
            {
                this.PlayerCharacterSpawner.position = PlayerCharacterSpawnerPositionGroup.FindPositionAt(1);
            }
            else
            {
                this.PlayerCharacterSpawner.position = PlayerCharacterSpawnerPositionGroup.FindPositionAt(0);
            }

            SetCameraPosition(this.PlayerCharacterSpawner.position);
        }

        private void SpawnPlayerCharacter()
        {
            if (this.PlayerCharacterSpawner != null)
            {
                this.PlayerCharacterSpawner.StartSpawn();
            }
        }

        /// <summary>
        /// Called on every StartStage of an in-game stage, so each entry adds one to the chapter
        /// stage count.
        /// </summary>
        private void SetIngameChapterInData()
        {
            GameApp.data.stage.SetChapter(m_stageAssetData.ChapterName);
            GameApp.data.stage.AddChapterStageCount();
        }

        private void SetMaxDifficultyInData()
        {
            // Game constant read from JsonDataManager and compared with this stage's TID.
            int gameClearStageTID =
                JsonDataManager.FindGameConstantValueToInt(GameConstantNames.DEFAULT_GAME_CLEAR_STAGE_TID);
            int stageTID = BitConvert.Enum32ToInt(StageName);
            if (gameClearStageTID == stageTID)
            {
                GameApp.data.stage.UpgradeMaxDifficulty();
            }
        }

        /// <summary>
        /// The battle type is stored as an int in progress, converted with BitConvert.Enum32ToInt.
        /// </summary>
        private void SetupRoom()
        {
            if (Room != null)
            {
                Room.Setup(m_stageAssetData);
                GameApp.data.progress.BattleType = BitConvert.Enum32ToInt(Room.BattleType);
            }
        }

        private void SetupMonsterSpawners()
        {
            if (this.MonsterSpawnerManager != null)
            {
                this.MonsterSpawnerManager.Setup();
            }
        }

        /// <summary>
        /// Door-reward stages try the treasure box first and fall back to the showcases; other
        /// stages try the showcases only. Each Try method reports whether a reward was set up to
        /// spawn.
        /// </summary>
        private void SpawnReward()
        {
            if (m_stageAssetData.IsDoorStageReward)
            {
                if (TrySpawnTreasureBox())
                {
                    SpawnTreasureBox();
                }
                else if (TrySpawnCoreShowCase())
                {
                    SpawnCoreShowCase();
                }
            }
            else
            {
                if (TrySpawnCoreShowCase())
                {
                    SpawnCoreShowCase();
                }
            }
        }

        /// <summary>
        /// Assigns this stage's reward. On door-reward stages it uses the type saved for the door:
        /// a Core type sets the showcases to the saved core and clears the box, and a Currency type
        /// sets the box and despawns the showcases. If the saved core or currency is None, the
        /// switch breaks out to the showcase path below.
        /// </summary>
        private void SetupStageRewards()
        {
            if (m_stageAssetData.IsDoorStageReward)
            {
                var doorStageRewardType = GameApp.data.stage.GetDoorStageRewardType();
                // A door stage with no saved reward type is treated as a core reward.
                if (doorStageRewardType == DoorStageRewardTypes.None)
                {
                    doorStageRewardType = DoorStageRewardTypes.Core;
                    LogInfo("스테이지 보상이 설정되어있지 않아 코어로 대체합니다. {0}", doorStageRewardType);
                }

                switch (doorStageRewardType)
                {
                    case DoorStageRewardTypes.Core:
                        CoreTypes doorStageCoreReward = GameApp.data.stage.GetDoorStageCoreReward();
                        SetTreasureBox(CurrencyNames.None);
                        if (doorStageCoreReward != CoreTypes.None)
                        {
                            SetCoreShowCase(doorStageCoreReward);
                            LogInfo("스테이지 보상을 설정합니다. {0}, {1}", doorStageRewardType,
                                LogString.ToLogString(doorStageCoreReward));
                            return;
                        }

                        break;
                    case DoorStageRewardTypes.Currency:
                        CurrencyNames doorStageCurrencyReward = GameApp.data.stage.GetDoorStageCurrencyReward();
                        SetCoreShowCase(CoreTypes.None);
                        if (doorStageCurrencyReward != CurrencyNames.None)
                        {
                            SetTreasureBox(doorStageCurrencyReward);
                            LogInfo("스테이지 보상을 설정합니다. {0}, {1}", doorStageRewardType, LogString.ToLogString(doorStageCurrencyReward));
                            return;
                        }
                        break;
                }
            }

            // Showcase path. A saved door-stage core gives a one-element array; otherwise the
            // saved showcase cores are reused, or new ones are picked and saved. For example, with
            // three showcases and one saved core, showcase 0 shows that core and showcases 1 and 2
            // are despawned.
            int[] selectedCoresForStage = null;
            CoreTypes defaultCoreReward = GameApp.data.stage.GetDoorStageCoreReward();
            if (defaultCoreReward != CoreTypes.None)
            {
                selectedCoresForStage = new int[1];
                selectedCoresForStage[0] = BitConvert.Enum32ToInt(defaultCoreReward);
            }
            else
            {
                selectedCoresForStage = LoadCoresForShowcases();
                if (selectedCoresForStage == null || selectedCoresForStage.Length == 0)
                {
                    selectedCoresForStage = PickCoresForShowcases();
                    SaveCoresForShowcases(selectedCoresForStage);
                }
                else
                {
                    // The saved cores are reused so re-entering the stage shows the same cores.
                    LogInfo("Saved showcase cores are used. Count: {0}", selectedCoresForStage.Length);
                }
            }

            SetCoreShowcases(selectedCoresForStage);
        }

        /// <summary>
        /// Restores the port from progress flags checked in a fixed order. The first match wins, so
        /// when several flags are set, IsGetReward takes priority over IsBattleEnd. Ready or
        /// started battles unlock the port. An earned reward marks the port as operated, and then
        /// either plays its lock animation or opens the teleporter. A finished battle without a
        /// reward marks it operated and locked, and any other state locks it.
        /// </summary>
        private void AutoUnlockStagePort()
        {
            if (this.StagePort != null)
            {
                // These two checks only log the state and do not change the port.
                if (GameApp.data.progress.IsStageStart)
                {
                    LogInfo("스테이지가 시작되었습니다.");
                }

                if (GameApp.data.progress.IsStageEnd)
                {
                    LogInfo("스테이지가 종료되었습니다.");
                }

                if (GameApp.data.progress.IsBattleReady)
                {
                    LogInfo("전투가 시작되기 전입니다. 스테이지 포트를 잠금해제합니다.");
                    this.StagePort.Unlock();
                }
                else if (GameApp.data.progress.IsBattleStart)
                {
                    LogInfo("전투가 시작되었습니다. 스테이지 포트를 잠금해제합니다.");
                    this.StagePort.Unlock();
                }
                else if (GameApp.data.progress.IsGetReward)
                {
                    LogInfo("보상을 획득하였습니다.");

                    // After all door stages are cleared, the port stays locked when the stage
                    // leads to a door or to a boss; otherwise the teleporter is unlocked.
                    if (GameApp.data.stage.CheckClearedAllDoorStage())
                    {
                        LogInfo("도어 스테이지를 모두 클리어했습니다.");
                        if (m_stageAsset.CheckStageToDoor())
                        {
                            LogInfo("도어를 사용하는 스테이지입니다. 스테이지 포트를 강제 작동완료합니다. 스테이지 포트를 잠금합니다.");
                            this.StagePort.ForceOperated();
                            this.StagePort.PlayLockAnimation();
                        }
                        else if (m_stageAsset.CheckStageToBoss())
                        {
                            LogInfo("보스로 향하는 스테이지입니다. 스테이지 포트를 강제 작동완료합니다. 스테이지 포트를 잠금합니다.");
                            this.StagePort.ForceOperated();
                            this.StagePort.PlayLockAnimation();
                        }
                        else
                        {
                            LogInfo("도어를 사용하지 않는 스테이지입니다. 스테이지 포트를 강제 작동완료합니다. 텔레포터를 잠금해제합니다.");
                            this.StagePort.ForceOperated();
                            UnlockStageTeleport();
                        }
                    }
                    else
                    {
                        LogInfo("도어 스테이지를 모두 클리어하지 못했습니다. 스테이지 포트를 강제 작동완료합니다. 스테이지 포트를 잠금합니다.");
                        this.StagePort.ForceOperated();
                        this.StagePort.PlayLockAnimation();
                    }
                }
                else if (GameApp.data.progress.IsBattleEnd)
                {
                    LogInfo("전투를 완료했습니다. 스테이지 포트를 강제 작동완료합니다.");
                    this.StagePort.ForceOperated();
                    this.StagePort.PlayLockAnimation();
                }
                else
                {
                    this.StagePort.Lock();
                }
            }
        }

        /// <summary>
        /// Spawns a teleporter only when the stage leads to the aircraft or the meeting place, but
        /// always starts unlocking the port's other map object. Also used as the story NPC's
        /// operated callback.
        /// </summary>
        private void UnlockStageTeleport()
        {
            if (this.StagePort != null)
            {
                if (m_stageAsset.CheckStagesToAirCraft())
                {
                    this.StagePort.SpawnTeleporter();
                }
                else if (m_stageAsset.CheckStageToMeetingPlace())
                {
                    this.StagePort.SpawnTeleporter();
                }

                this.StagePort.StartUnlockAnotherMapObject();
            }
        }

        /// <summary>
        /// Returns true only when a box exists and its TrySpawn reports true.
        /// </summary>
        private bool TrySpawnTreasureBox()
        {
            if (this.TreasureBox != null)
            {
                if (this.TreasureBox.TrySpawn())
                {
                    return true;
                }
            }

            return false;
        }

        private void SpawnTreasureBox()
        {
            if (this.TreasureBox != null)
            {
                if (this.TreasureBox.TrySpawn())
                {
                    this.TreasureBox.Spawn();
                }
            }
            else
            {
                Log.Error("TreasureBox is null.");
            }
        }

        /// <summary>
        /// None despawns the box; any other currency is assigned to the box without spawning it.
        /// </summary>
        private void SetTreasureBox(CurrencyNames currencyName)
        {
            if (this.TreasureBox != null)
            {
                if (currencyName != CurrencyNames.None)
                {
                    this.TreasureBox.SetTreasureCurrency(currencyName);
                }
                else
                {
                    this.TreasureBox.Despawn();
                }
            }
        }

        /// <summary>
        /// Covers re-entry after the battle was won but before the reward was taken, so the
        /// unclaimed box appears again.
        /// </summary>
        private void AutoSpawnTreasureBox()
        {
            if (GameApp.data.progress.IsBattleEnd && !GameApp.data.progress.IsGetReward)
            {
                if (TrySpawnTreasureBox())
                {
                    SpawnTreasureBox();
                }
            }
        }

        /// <summary>
        /// Gives every non-null showcase the same core type, and despawns all of them when the type
        /// is None.
        /// </summary>
        private void SetCoreShowCase(CoreTypes coreType)
        {
            for (int i = 0; i < CoreShowCases.Length; i++)
            {
                if (CoreShowCases[i] != null)
                {
                    CoreShowCases[i].SetCoreType(coreType);
                    if (coreType == CoreTypes.None)
                    {
                        CoreShowCases[i].Despawn();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cores saved in progress. A null or empty result means none were saved yet.
        /// </summary>
        private int[] LoadCoresForShowcases()
        {
            int[] cores = GameApp.data.progress.GetCoresForShowcase();
            return cores;
        }

        private void SaveCoresForShowcases(int[] coreTypes)
        {
            if (CoreShowCases != null)
            {
                // The showcase count is passed along with the picked cores.
                GameApp.data.progress.SetCoresForShowcase(coreTypes, CoreShowCases.Length);
            }
        }

        /// <summary>
        /// Candidates are Electric, Ignition and Frozen, plus Toughness on every stage except
        /// Stage_01_01, in the order produced by candidate.Shuffle(). For example, Stage_01_01
        /// yields 3 entries and other stages yield 4; with three showcases, the fourth entry is not
        /// shown.
        /// </summary>
        private int[] PickCoresForShowcases()
        {
            var candidate = new Deck<int>();
            candidate.Add(BitConvert.Enum32ToInt(CoreTypes.Electric));
            candidate.Add(BitConvert.Enum32ToInt(CoreTypes.Ignition));
            candidate.Add(BitConvert.Enum32ToInt(CoreTypes.Frozen));
            if (StageName != StageNames.Stage_01_01)
            {
                candidate.Add(BitConvert.Enum32ToInt(CoreTypes.Toughness));
            }

            candidate.Shuffle();

            return candidate.ToArray();
        }

        private void SetCoreShowcases(int coreType)
        {
            SetCoreShowcases(new int[] { coreType });
        }

        /// <summary>
        /// Index-aligned with CoreShowCases. Entries beyond coreTypes are set to None and
        /// despawned, and null showcase slots are skipped without using up an entry.
        /// </summary>
        private void SetCoreShowcases(int[] coreTypes)
        {
            for (int i = 0; i < CoreShowCases.Length; i++)
            {
                if (CoreShowCases[i] == null)
                {
                    continue;
                }

                if (coreTypes.Length > i)
                {
                    CoreShowCases[i].SetCoreType(coreTypes[i]);
                    var coreType = BitConvert.IntToEnum32<CoreTypes>(coreTypes[i]);
                    LogInfo("스테이지 내 코어 쇼케이스를 설정합니다. {0}", LogString.ToLogString(coreType));
                }
                else
                {
                    CoreShowCases[i].SetCoreType(CoreTypes.None);
                    CoreShowCases[i].Despawn();
                    LogInfo("스테이지 내 코어 쇼케이스를 설정에 실패했습니다. None.");
                }
            }
        }

        /// <summary>
        /// True as soon as any non-null showcase has a core other than None.
        /// </summary>
        private bool TrySpawnCoreShowCase()
        {
            for (int i = 0; i < CoreShowCases.Length; i++)
            {
                if (CoreShowCases[i] != null)
                {
                    if (CoreShowCases[i].CoreType != CoreTypes.None)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void SpawnCoreShowCase()
        {
            for (int i = 0; i < CoreShowCases.Length; i++)
            {
                if (CoreShowCases[i] != null)
                {
                    if (CoreShowCases[i].CoreType != CoreTypes.None)
                    {
                        CoreShowCases[i].Spawn();
                    }
                }
            }
        }

        /// <summary>
        /// Same re-entry rule as AutoSpawnTreasureBox: battle ended and reward not yet taken.
        /// </summary>
        private void AutoSpawnCoreShowcases()
        {
            if (GameApp.data.progress.IsBattleEnd && !GameApp.data.progress.IsGetReward)
            {
                if (TrySpawnCoreShowCase())
                {
                    SpawnCoreShowCase();
                }
            }
        }

        /// <summary>
        /// A None argument derives, or loads, the reward type; a forced type is saved directly. The
        /// number of candidates requested equals the door count. Each call with a Core type also
        /// adds one to the chapter's core stage count.
        /// </summary>
        private void SetupRewardCandidateForDoor(DoorStageRewardTypes doorStageRewardType)
        {
            LogInfo("StageSystem::SetupRewardCandidateForDoor(). 잠긴 문의 보상 후보를 설정합니다.");
            var stageDoorsLength = StageDoors.Length;
            if (doorStageRewardType == DoorStageRewardTypes.None)
            {
                doorStageRewardType = GetRewardTypeCandidateForDoor();
            }
            else
            {
                LogInfo("강제로 선택된 잠긴 문의 보상 후보의 종류가 있습니다.");
                GameApp.data.progress.SetDoorRewardType(doorStageRewardType);
            }

            int[] doorStageRewards = GetRewardCandidatesForDoor(doorStageRewardType, stageDoorsLength);
            switch (doorStageRewardType)
            {
                case DoorStageRewardTypes.Core:
                    GameApp.data.stage.AddChapterCoreStageCount();
                    SetCoreRewardCandidatesForDoor(doorStageRewards);
                    break;
                case DoorStageRewardTypes.Currency:
                    SetCurrencyRewardCandidatesForDoor(doorStageRewards);
                    break;
            }
        }

        /// <summary>
        /// A type already saved in progress is reused as is. Otherwise the type is Core when a core
        /// reward is required, a designated-asset pick when a core reward is still allowed, and
        /// Currency otherwise. The chosen type is saved so later calls return the same one.
        /// </summary>
        private DoorStageRewardTypes GetRewardTypeCandidateForDoor()
        {
            LogInfo("StageSystem::GetRewardTypeCandidateForDoor(). 잠긴 문의 보상 후보 종류를 가져옵니다.");
            var doorStageRewardType = GameApp.data.progress.GetDoorRewardType();
            if (doorStageRewardType == DoorStageRewardTypes.None)
            {
                if (GameApp.data.stage.CheckHaveToSelectCoreReward())
                {
                    LogInfo("남은 챕터의 스테이지 수보다 남은 코어 보상의 스테이지 수가 같거나 많습니다. 도어 스테이지의 보상 종류를 코어로 설정합니다.");
                    doorStageRewardType = DoorStageRewardTypes.Core;
                }
                else if (GameApp.data.stage.CheckSelectCoreReward())
                {
                    LogInfo("챕터별 코어 보상 스테이지 수보다 더 많이 코어 보상을 받지 못했습니다. 도어 스테이지의 보상 종류를 무작위로 설정합니다.");
                    doorStageRewardType = PickDoorStageRewardTypeWithAsset();
                }
                else
                {
                    LogInfo("챕터별 코어 보상 스테이지 수보다 더 많이 코어 보상을 받았습니다. 도어 스테이지의 보상 종류를 재화로 설정합니다.");
                    doorStageRewardType = DoorStageRewardTypes.Currency;
                }

                GameApp.data.progress.SetDoorRewardType(doorStageRewardType);
            }
            else
            {
                LogInfo("게임 데이터에 저장된 잠긴 문의 보상 후보 종류가 있습니다. {0}", doorStageRewardType);
            }

            return doorStageRewardType;
        }

        /// <summary>
        /// Saved candidates are returned whenever they exist, whatever rewardType is passed;
        /// rewardType only matters when a fresh pick is made and saved.
        /// </summary>
        private int[] GetRewardCandidatesForDoor(DoorStageRewardTypes rewardType, int rewardCount)
        {
            LogInfo("StageSystem::GetRewardTypeCandidateForDoor(). 잠긴 문의 보상 후보들을 가져옵니다.");
            var doorStageRewards = GameApp.data.progress.GetDoorRewards();
            if (doorStageRewards == null || doorStageRewards.Length == 0)
            {
                doorStageRewards = PickDoorStageRewardsWithAsset(rewardType, rewardCount);
                GameApp.data.progress.SetDoorRewards(doorStageRewards);
            }
            else
            {
                for (int i = 0; i < doorStageRewards.Length; i++)
                {
                    LogInfo("게임 데이터에 저장된  잠긴 문의 보상 후보가 있습니다. {0}", doorStageRewards[i]);
                }
            }

            return doorStageRewards;
        }

        /// <summary>
        /// Door i gets candidate i; doors beyond the candidate array keep their current reward.
        /// </summary>
        private void SetCoreRewardCandidatesForDoor(int[] doorStageRewards)
        {
            LogInfo("StageSystem::SetCoreRewardCandidatesForDoor(). 잠긴 문의 코어 보상 후보를 문에 설정합니다.");
            if (doorStageRewards != null)
            {
                for (int i = 0; i < StageDoors.Length; i++)
                {
                    if (doorStageRewards.Length > i)
                    {
                        StageDoors[i].SetCoreReward(doorStageRewards[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Loops over the candidates rather than the doors, so candidates beyond the door count are
        /// dropped.
        /// </summary>
        private void SetCurrencyRewardCandidatesForDoor(int[] doorStageRewards)
        {
            LogInfo("StageSystem::SetCurrencyRewardCandidatesForDoor(). 잠긴 문의 재화 보상 후보를 문에 설정합니다.");
            if (doorStageRewards != null)
            {
                for (int i = 0; i < doorStageRewards.Length; i++)
                {
                    if (StageDoors.Length > i)
                    {
                        StageDoors[i].SetCurrencyReward(doorStageRewards[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Any pick other than Core or Currency is logged and replaced with Core, so callers always
        /// get one of those two.
        /// </summary>
        private DoorStageRewardTypes PickDoorStageRewardTypeWithAsset()
        {
            LogInfo("StageSystem::PickDoorStageRewardsWithAsset(). 잠긴 문의 코어 보상을 새로 설정합니다.");
            DoorStageRewardTypes doorStageRewardType = m_designatedAsset.PickDoorStageRewardType();
            if (doorStageRewardType == DoorStageRewardTypes.Core || doorStageRewardType == DoorStageRewardTypes.Currency)
            {
                return doorStageRewardType;
            }

            Log.Error(
                "StageSystem::PickDoorStageRewardTypeWithAsset(). 잠긴 문의 보상 종류를 새로 설정하는데 실패하였습니다.");
            return DoorStageRewardTypes.Core;
        }

        /// <summary>
        /// For any other type it logs an error and returns a one-element array holding 0.
        /// </summary>
        private int[] PickDoorStageRewardsWithAsset(DoorStageRewardTypes rewardType, int rewardCount)
        {
            if (rewardType == DoorStageRewardTypes.Core)
            {
                LogInfo("StageSystem::PickDoorStageRewardsWithAsset(). 잠긴 문의 코어 보상을 새로 설정합니다.");
                return m_designatedAsset.PickDoorStageCoreRewards(rewardCount);
            }
            else if (rewardType == DoorStageRewardTypes.Currency)
            {
                LogInfo("StageSystem::PickDoorStageRewardsWithAsset(). 잠긴 문의 재화 보상을 새로 설정합니다.");
                return m_designatedAsset.PickDoorStageCurrencyRewards(rewardCount);
            }

            Log.Error("StageSystem::PickDoorStageRewardsWithAsset(). 잠긴 문의 보상을 새로 설정하는데 실패하였습니다.");
            return new int[1];
        }

        /// <summary>
        /// Once all door stages are cleared, a stage that leads to a door breaks every door but
        /// door 0 and opens door 0 with core candidates after the reward is taken. A port stage
        /// breaks all its doors. Before that point, doors unlock with fresh or saved candidates
        /// after the reward, and stay locked until then.
        /// </summary>
        private void AutoSettingStageDoor()
        {
            if (GameApp.data.stage.CheckClearedAllDoorStage())
            {
                if (m_stageAsset.CheckStageToDoor())
                {
                    LogInfo("모든 도어 스테이지를 클리어했습니다. 도어를 통해 이동하는 스테이지입니다.");
                    SetBrokenStageDoors(ignoreIndex: 0);
                    if (GameApp.data.progress.IsGetReward)
                    {
                        LogInfo("재화를 이미 획득했습니다.");
                        SetupRewardCandidateForDoor(DoorStageRewardTypes.Core);
                        UnlockStageDoors();
                    }
                    else
                    {
                        LockStageDoors();
                    }
                }
                else
                {
                    LogInfo("모든 도어 스테이지를 클리어했습니다. 포트를 통해 이동하는 스테이지입니다.");
                    SetBrokenStageDoors(ignoreIndex: -1);
                }
            }
            else
            {
                if (GameApp.data.progress.IsGetReward)
                {
                    SetupRewardCandidateForDoor(DoorStageRewardTypes.None);
                    UnlockStageDoors();
                }
                else
                {
                    LockStageDoors();
                }
            }
        }

        /// <summary>
        /// With the default of -1 no index matches, so every door is broken; the log message
        /// numbers doors from 1.
        /// </summary>
        private void SetBrokenStageDoors(int ignoreIndex = -1)
        {
            for (int i = 0; i < StageDoors.Length; i++)
            {
                if (ignoreIndex != i)
                {
                    StageDoors[i].SetBroken();
                    LogInfo("스테이지의 {0}번째 문을 부서진 상태로 설정합니다.", i + 1);
                }
            }
        }

        private void LockStageDoors()
        {
            if (StageDoors == null)
            {
                return;
            }

            LogInfo("스테이지의 모든 문을 잠금합니다.");
            for (int i = 0; i < StageDoors.Length; i++)
            {
                StageDoors[i].Lock();
            }
        }

        private void UnlockStageDoors()
        {
            if (StageDoors == null)
            {
                return;
            }

            LogInfo("스테이지의 모든 문을 잠금 해제합니다.");
            for (int i = 0; i < StageDoors.Length; i++)
            {
                StageDoors[i].Unlock();
            }
        }

        /// <summary>
        /// Does nothing when either the player or the clip is missing.
        /// </summary>
        private void PlayBGM(AudioClip clip)
        {
            if (this.BGMPlayer != null && clip != null)
            {
                this.BGMPlayer.PlayFadeIn(clip);
            }
        }

        private void PlaySFX(AudioClip clip)
        {
            if (clip != null)
            {
                AudioManager.PlaySFXOneShot(clip);
            }
        }

        /// <summary>
        /// A null clip fades the current music out instead of switching tracks.
        /// </summary>
        private void ChangeBGM(AudioClip clip)
        {
            if (this.BGMPlayer != null)
            {
                if (clip != null)
                {
                    this.BGMPlayer.ChangeClipWithFade(clip);
                }
                else
                {
                    this.BGMPlayer.StopFadeOut();
                }
            }
        }

        private void SendGlobalEventOnStageStart(bool isFirst)
        {
            StartCoroutine(ProcessSendStageStart(isFirst));
        }

        /// <summary>
        /// Waits out the player's spawn delay when it is not about zero, then waits for the end of
        /// three frames before sending STAGE_STARTED, followed by STAGE_FIRST_STARTED on the first
        /// entry.
        /// </summary>
        private IEnumerator ProcessSendStageStart(bool isFirst)
        {
            if (this.PlayerCharacterSpawner != null)
            {
                if (!Mathf.Approximately(0.0f, this.PlayerCharacterSpawner.SpawnDelayTime))
                {
                    yield return new WaitForSeconds(this.PlayerCharacterSpawner.SpawnDelayTime);
                }
            }

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            GlobalEvent.Send(GlobalEventType.STAGE_STARTED);
            if (isFirst)
            {
                GlobalEvent.Send(GlobalEventType.STAGE_FIRST_STARTED);
            }
        }

        private void SendGlobalEventOnStageEnd()
        {
            GlobalEvent.Send(GlobalEventType.STAGE_ENDED);
        }

        private void OnBossCharacterDied(BossCharacter target)
        {
            EndBattle();
            EndStage();
        }

        /// <summary>
        /// Runs only on IngameStage stages. When all door stages are cleared, it resets rewards and
        /// then forces core door candidates, hands the teleporter to the story NPC, or unlocks it
        /// directly. Otherwise it picks door candidates. In every case that passes the stage-type
        /// check, it ends by spawning Hank and marking the reward as taken, which
        /// AutoUnlockStagePort reads on re-entry.
        /// </summary>
        private void OnStageRewardOperated()
        {
            if (!m_stageAsset.CheckStageType(StageTypes.IngameStage))
            {
                return;
            }

            LogInfo("스테이지의 보상을 작동했다.");

            if (GameApp.data.stage.CheckClearedAllDoorStage())
            {
                LogInfo("도어 스테이지를 모두 클리어했다.");
                GameApp.data.stage.ResetRewards();
                LogInfo("도어 스테이지의 보상을 초기화합니다.");
                if (m_stageAsset.CheckStageToDoor())
                {
                    LogInfo("강제로 도어를 사용하는 스테이지 (챕터를 변경하지 않는 스테이지)");
                    SetupRewardCandidateForDoor(DoorStageRewardTypes.Core);
                    LogInfo("게임 데이터를 사용하지 않는 코어 보상을 선택합니다.");
                }
                else if (this.StoryNPC != null)
                {
                    LogInfo("스토리 진행에 필요한 NPC가 스테이지에 있다.");

                    // If the NPC tutorial is not complete, the NPC is unlocked and completed here,
                    // and the teleporter opens only when the NPC is operated.
                    if (!this.StoryNPC.CheckCompleteTutorial())
                    {
                        this.StoryNPC.Unlock();
                        this.StoryNPC.CompleteTutorial();
                        this.StoryNPC.RegisterOperatedEvent(UnlockStageTeleport);
                        LogInfo("스토리 NPC의 튜토리얼이 미완료되었다. 텔레포터를 잠금 해제하지 않는다.");
                    }
                    else
                    {
                        LogInfo("스토리 NPC의 튜토리얼이 완료되었다. 텔레포터를 잠금 해제합니다.");
                        UnlockStageTeleport();
                    }
                }
                else
                {
                    LogInfo("강제로 도어를 사용하지도 않고, 스토리 진행에 필요한 NPC가 있지 않다. 텔레포터를 잠금 해제합니다.");
                    UnlockStageTeleport();
                }
            }
            else
            {
                LogInfo("도어 스테이지를 모두 클리어하지 못했다. 도어 스테이지의 보상을 선택합니다.");
                SetupRewardCandidateForDoor(DoorStageRewardTypes.None);
            }

            SpawnHankInStage();

            GameApp.data.progress.OnGetReward();
        }

        /// <summary>
        /// The battle music is swapped only when the asset has a battle clip, because ChangeBGM
        /// with null would stop the music.
        /// </summary>
        private void OnRoomStarted()
        {
            StartBattle();
            if (m_stageAsset.BattleBGM != null)
            {
                ChangeBGM(m_stageAsset.BattleBGM);
            }
        }

        private void OnBossRoomStarted(BattleTypes battleType)
        {
            if (m_stageAsset.BattleBGM != null)
            {
                ChangeBGM(m_stageAsset.BattleBGM);
            }
        }

        /// <summary>
        /// Returns early when the battle has already ended, so a repeated clear event does not run
        /// EndBattle and EndStage twice.
        /// </summary>
        private void OnRoomCleared()
        {
            if (GameApp.data.progress.IsBattleEnd)
            {
                return;
            }

            EndBattle();
            EndStage();
        }

        /// <summary>
        /// HUD parts are hidden according to flags in the stage data. The enter cinematic plays
        /// only when enabled, and in-game stages also show the stage risk HUD.
        /// </summary>
        private void StartStageEnterCinematic()
        {
            if (m_stageAsset.Data.HideTopHUD)
            {
                HUDCanvas.Instance.HideTopHUD();
            }

            if (m_stageAsset.Data.HideBottomHUD)
            {
                HUDCanvas.Instance.HideBottomHUD();
            }

            if (m_stageAsset.Data.HideRightHUD)
            {
                HUDCanvas.Instance.HideRightHUD();
            }

            if (m_stageAsset.Data.UseStageEnterCinematic)
            {
                XMainCamera.Instance.PlayCinematic(m_stageAsset.Cinematic);
            }

            if (m_stageAsset.CheckStageType(StageTypes.IngameStage))
            {
                HUDCanvas.Instance.FadeInStageRisk();
                HUDCanvas.Instance.AppearStageRiskHUD();
            }
        }

        private void StartRewardCinematics(Transform target)
        {
            if (target != null)
            {
                XMainCamera.Instance.PlayRewardCinematic(target);
            }
        }

        private void SetCameraPosition(Vector3 cameraPosition)
        {
            XMainCamera.Instance.SetCameraPosition(cameraPosition);
        }

        /// <summary>
        /// A size of about zero means no override, so the orthographic size is reset to the camera
        /// manager's default.
        /// </summary>
        private void SetCameraSize(float cameraSize)
        {
            if (Mathf.Approximately(0f, cameraSize))
            {
                XCameraManager.Instance.ResetOrthographicSize();
            }
            else
            {
                XCameraManager.Instance.SetOrthographicSize(cameraSize);
            }
        }

        /// <summary>
        /// With cinematic offset enabled, the default offset is stored and the offset animates from
        /// origin to target over the configured duration; otherwise the offset is applied at once.
        /// </summary>
        private void UpdateCameraOffset(StageAssetData assetData)
        {
            if (assetData.UseCinematicCameraOffset)
            {
                SetCinematicCameraOffset(assetData.CameraOffset
                    ,assetData.CinematicOriginCameraOffset, assetData.CinematicTargetCameraOffset, assetData.CinematicCameraOffsetDuration);
            }
            else
            {
                SetCameraOffset(assetData.CameraOffset);
            }
        }

        private void SetCinematicCameraOffset(Vector3 cameraOffset, Vector3 from, Vector3 to, float duration)
        {
            XCameraManager.Instance.SetDefaultOffset(cameraOffset);
            XCameraManager.Instance.StartApplyOffset(from, to, duration);
        }

        private void SetCameraOffset(Vector3 cameraOffset)
        {
            XCameraManager.Instance.ApplyOffset(cameraOffset);
        }

        /// <summary>
        /// A zero vector leaves the camera's current follow smoothness unchanged.
        /// </summary>
        private void SetFollowSmoothness(Vector2 smoothness)
        {
            if (!smoothness.IsZero())
            {
                XMainCamera.Instance.SetFollowSmoothness(smoothness);
            }
        }

        /// <summary>
        /// Sets the fade color to black and fades it out over the duration; skipped when the
        /// duration is not positive or there is no cinematic manager.
        /// </summary>
        private void StartCinematicFade(float duration)
        {
            if (duration > 0.0f && UICinematicManager.Instance != null)
            {
                UICinematicManager.Instance.Fade.SetColor(Color.black);
                UICinematicManager.Instance.Fade.FadeOut(duration);
            }
        }

        private void SetStageDefaultCameraBoundaries()
        {
            XCameraManager.Instance.SetDefaultBoundaries(m_stageAssetData);
        }

        /// <summary>
        /// Hank appears only when a reward is operated and the stage has a HankOutside reference.
        /// </summary>
        private void SpawnHankInStage()
        {
            if (this.HankOutside != null)
            {
                this.HankOutside.Unlock();
                this.HankOutside.Spawn();
                LogInfo("마을 외곽에 행크를 등장시킨다.");
            }
        }

        /// <summary>
        /// Every log goes through AssetManager under the Stage category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Stage, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Stage, format, args);
        }
    }
}
