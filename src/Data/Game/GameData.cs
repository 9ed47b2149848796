/*
 * Holds a game's save data, made of player statistics, clear records, abilities, NPC affinities,
 * characters with experience, and cooking buffs, and stores it on disk. GameDataManager serializes
 * its Data object to indented JSON, encrypts it with a key derived in the constructor, and writes
 * it to a numbered slot file. Loading reverses this: read, decrypt (with a second key as a
 * fallback), deserialize, then upgrade older data by version number. The data classes below keep
 * their state in public fields and send global events when some of it changes.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObmeRix.Data.Game
{
    /// <summary>
    /// Owns the single live GameData instance and moves it to and from encrypted slot files; slot 0
    /// is written on every Save() and slot 1 on every third successful write.
    /// </summary>
    public class GameDataManager
    {
        private const int GAME_DATA_COUNT = 3;
        /// <summary>
        /// Number of successful writes after which Save() also writes the second slot.
        /// </summary>
        private const int GAME_DATA_SAVE_INTERVAL_COUNT = 3;

        /// <summary>
        /// Replaced wholesale by Load on success, so callers should read it through the manager
        /// rather than keep an old reference.
        /// </summary>
        public GameData Data = new GameData();

        /// <summary>
        /// JSON text of the last successful write; Save compares against it to skip writing
        /// identical data again.
        /// </summary>
        private string m_storedChunk;
        /// <summary>
        /// Fallback decryption key, made in the constructor from the device identifier.
        /// </summary>
        private string m_publicKey;
        /// <summary>
        /// Key used for every encryption and tried first for decryption.
        /// </summary>
        private string m_symmetricKey;

        /// <summary>
        /// Counts successful writes made through Save(int) and DevSave, and is reset to 0 only by
        /// Save() after it also writes slot 1.
        /// </summary>
        private int m_saveCount;

        JsonSerializerSettings m_serializeSettings;
        JsonSerializerSettings m_deserializeSettings;

        /// <summary>
        /// Both keys are derived here, before any Save or Load can run, by passing the two
        /// identifiers through the AES helper with the same fixed password.
        /// </summary>
        public GameDataManager()
        {
            m_saveCount = 0;

            // Writing and reading use different contract resolvers, so a serialize/deserialize
            // round trip relies on both being set up together.
            m_serializeSettings = new JsonSerializerSettings { ContractResolver = new OrderedContractResolver() };
            m_deserializeSettings = new JsonSerializerSettings { ContractResolver = new PrivateSetterContractResolver() };

            m_publicKey = AES.Encrypt(XGameApp.DeviceUniqueIdentifier, "<GAME_DATA_PASSWORD>");
            m_symmetricKey = AES.Encrypt(XGameApp.GameSymmetricIdentifier, "<GAME_DATA_PASSWORD>");

            // Starts with default data, so Data is never null before a load and a missing save
            // file still leaves a usable game.
            this.Data = GameData.CreateDefault();
        }

        /// <summary>
        /// Same naming as GetSaveFilePath but under the temporary cache folder.
        /// </summary>
        private static string GetPrevSaveFilePath(int index)
        {
            // The slot number in the file name is index + 1, placed directly after a fixed name
            // segment; index 0 gives a file ending in "1.dat".
            return string.Format("{0}{1}{2}.dat", Application.temporaryCachePath, "/Blade Assault", (index + 1));
        }

        /// <summary>
        /// Builds the encrypted slot path under the persistent data folder; index 0 becomes
        /// "…1.dat" and index 1 becomes "…2.dat".
        /// </summary>
        private static string GetSaveFilePath(int index)
        {
            return string.Format("{0}{1}{2}.dat", Application.persistentDataPath, "/Blade Assault", (index + 1));
        }

        /// <summary>
        /// Plain-text JSON counterpart of the slot path, written by DevSave.
        /// </summary>
        private static string GetSaveJsonFilePath(int index)
        {
            return string.Format("{0}{1}{2}.json", Application.persistentDataPath, "/Blade Assault", (index + 1));
        }

        /// <summary>
        /// Reports true whenever Data is set, which the constructor always does, so this returns
        /// false only if Data has been set to null from outside.
        /// </summary>
        public bool CheckExistGameData()
        {
            if (Data == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false and leaves the current Data untouched when the slot file is missing,
        /// cannot be decrypted, or does not deserialize.
        /// </summary>
        public bool Load(int index)
        {
            // 로컬(Local)에 저장한 파일을 로드한다.
            GameData gameDataLocal = LocalLoad(index);
            if (gameDataLocal != null)
            {
                this.Data = gameDataLocal;

                // Both upgrade steps test Data.version, so they must run before the version is
                // raised below; otherwise they would see 93 and do nothing.
                ResetInputData();
                ResetCharacterLevel();

                // After the upgrades any older save is marked as version 93, so the next load
                // skips them; a save at version 91 gets new input defaults and its level copied
                // from the Kill character.
                if (Data.version < 93)
                {
                    Data.version = 93;
                }

                Log.Process("게임을 불러옵니다. {0}", index);

                return true;
            }

            return false;
        }

        public bool DevLoad(int index)
        {
            return false;
        }

        /// <summary>
        /// Writes slot 0 and, after every third successful write, slot 1 as a second copy; returns
        /// the saved JSON, or null when nothing was written.
        /// </summary>
        public string Save()
        {
            string retval = Save(0);

            if (!string.IsNullOrEmpty(retval))
            {
                // Trace: writes one, two and three raise m_saveCount to 1, 2 and 3; the third call
                // then writes slot 1 too and sets the count back to 0.
                if (m_saveCount >= GAME_DATA_SAVE_INTERVAL_COUNT)
                {
                    // Its return value is ignored, so a failure here shows only in the log.
                    Save(1);
                    m_saveCount = 0;
                }
            }

            return retval;
        }

        /// <summary>
        /// Stamps the save time, serializes Data, encrypts it and writes it to the given slot;
        /// returns the JSON text on success.
        /// </summary>
        public string Save(int index)
        {
            string jsonText = null;
            if (Data != null)
            {
                // The save time is set before serializing so that the written file carries it.
                Data.statistics.RegisterSaveTime();
                jsonText = SerializeObject(Data);
            }

            if (string.IsNullOrEmpty(jsonText))
            {
                return null;
            }

            // 기존 저장 텍스트와 새로운 텍스트가 같은 경우 저장하지 않는다.
            if (m_storedChunk == jsonText)
            {
                // A null result here means nothing changed on disk, the same value returned for a
                // failure.
                return null;
            }

            string saveFilePath = GetSaveFilePath(index);
            // Encrypt returns null when encryption fails, and that value is passed on to Write
            // unchanged.
            string chunkAES = Encrypt(jsonText);

            if (Write(saveFilePath, chunkAES))
            {
                // The stored text and the write count change only after the file write succeeds,
                // so a failed write is tried again in full on the next call.
                m_storedChunk = jsonText;

                Log.Process("게임을 저장합니다. {0}", index);

                m_saveCount += 1;
                return jsonText;
            }

            return null;
        }

        /// <summary>
        /// Same steps as Save(int), but it writes the unencrypted JSON to a ".json" file and shares
        /// m_storedChunk and m_saveCount with the encrypted path.
        /// </summary>
        private string DevSave(int index)
        {
            string jsonText = null;
            if (Data != null)
            {
                Data.statistics.RegisterSaveTime();
                jsonText = SerializeObject(Data);
            }

            if (string.IsNullOrEmpty(jsonText))
            {
                return null;
            }

            // 기존 저장 텍스트와 새로운 텍스트가 같은 경우 저장하지 않는다.
            if (m_storedChunk == jsonText)
            {
                return null;
            }

            // Only the target path and the skipped encryption differ from Save(int).
            string saveFilePath = GetSaveJsonFilePath(index);

            if (Write(saveFilePath, jsonText))
            {
                m_storedChunk = jsonText;

                Log.Process("게임을 저장합니다. {0}", index);

                m_saveCount += 1;
                return jsonText;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be decrypted; a decrypted text that
        /// fails to deserialize also yields null, from Deserialize.
        /// </summary>
        private GameData LocalLoad(int index)
        {
            string loadFilePath = GetSaveFilePath(index);
            // A missing file is not an error and is not logged, so a first run quietly keeps the
            // default data.
            if (File.Exists(loadFilePath))
            {
                string chunkAES = File.ReadAllText(loadFilePath);
                string chunk = Decrypt(chunkAES);
                if (!string.IsNullOrEmpty(chunk))
                {
                    // Deserialize can still return null here, and the success message is logged in
                    // that case as well.
                    GameData gameData = Deserialize(chunk);
                    Log.Process("세이브 파일을 불러옵니다. Path: {0}", loadFilePath);
                    return gameData;
                }

                Debug.LogErrorFormat("세이브 파일을 불러오지 못했습니다. 새로운 세이브 파일을 생성합니다. Path: {0}", loadFilePath);
            }

            return null;
        }

        /// <summary>
        /// Reads from the temporary cache copy of the slot instead of the persistent one.
        /// </summary>
        private GameData LocalLoadInTemp(int index)
        {
            string loadFilePath = GetPrevSaveFilePath(index);
            if (File.Exists(loadFilePath))
            {
                string chunkAES = File.ReadAllText(loadFilePath);
                string chunk = Decrypt(chunkAES);
                if (!string.IsNullOrEmpty(chunk))
                {
                    GameData gameData = Deserialize(chunk);
                    Log.Process("Temp에 저장된 세이브 파일을 불러옵니다. Path: {0}", loadFilePath);
                    return gameData;
                }

                Debug.LogErrorFormat("Temp에 저장된 세이브 파일을 불러오지 못했습니다. 새로운 세이브 파일을 생성합니다. Path: {0}", loadFilePath);
                // Unlike LocalLoad, a file that exists but cannot be decrypted gives fresh default
                // data instead of null.
                return GameData.CreateDefault();
            }

            // Null means no cached file exists at all.
            return null;
        }

        /// <summary>
        /// Any exception from the file system is logged and turned into false, so callers only need
        /// to check the result.
        /// </summary>
        bool Write(string saveFilePath, string chunkAES)
        {
            try
            {
                File.WriteAllText(saveFilePath, chunkAES);

                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Produces indented JSON using the ordered resolver; returns null on any exception.
        /// </summary>
        string SerializeObject(GameData gameData)
        {
            try
            {
                string jsonText = JsonConvert.SerializeObject(gameData, Formatting.Indented, m_serializeSettings);

                return jsonText;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Encrypts with the symmetric key only; on failure it logs and returns null.
        /// </summary>
        string Encrypt(string chunk)
        {
            try
            {
                string chunkAES = AES.Encrypt(chunk, m_symmetricKey);
                return chunkAES;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("대칭 키를 사용한 암호화에 실패했습니다. {0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Tries the symmetric key first and then the key derived from the device identifier,
        /// returning the first text that decrypts without an exception.
        /// </summary>
        string Decrypt(string chunkAES)
        {
            try
            {
                string chunk = AES.Decrypt(chunkAES, m_symmetricKey);
                return chunk;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("대칭 키를 사용한 복호화에 실패했습니다. {0}", e.Message);
            }

            // Reached only after the symmetric key threw; this second attempt lets files encrypted
            // with the device-based key still load.
            try
            {
                Log.Process("공개키를 사용하여 복호화한다.");
                string chunk = AES.Decrypt(chunkAES, m_publicKey);
                return chunk;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("공개키를 사용한 복호화에 실패했습니다. {0}", e.Message);
            }

            // Null means both keys failed; LocalLoad treats this like an empty result.
            return null;
        }

        /// <summary>
        /// Returns null for empty input or on any deserialization exception, logging either case.
        /// </summary>
        GameData Deserialize(string chunk)
        {
            try
            {
                if (!string.IsNullOrEmpty(chunk))
                {
                    GameData gameData = JsonConvert.DeserializeObject<GameData>(chunk, m_deserializeSettings);

                    return gameData;
                }
                else
                {
                    Debug.LogError("게임 데이터의 chunk가 null이어서 Deserialize를 할 수 없습니다.");
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Saves older than version 92 get default input settings in place of the stored ones.
        /// </summary>
        private void ResetInputData()
        {
            if (Data.version < 92)
            {
                Data.input = GameDataInput.CreateDefault();
            }
        }

        /// <summary>
        /// Saves older than version 93 get their top-level level and experience copied from the
        /// Kill character's entry.
        /// </summary>
        private void ResetCharacterLevel()
        {
            if (Data.version < 93)
            {
                Data.character.InitializeLevel();
            }
        }
    }

    // ============================================================================================================================

    /// <summary>
    /// 스탯 정보
    /// </summary>
    [Serializable]
    public class GameDataStatistics
    {
        /// <summary>
        /// 게임을 클리어한 회차 정보
        /// </summary>
        public List<GameClearStatistic> GameClearTimes = new List<GameClearStatistic>();

        /// <summary>
        /// 게임을 플레이한 시간에서 저장한 시간을 뺀 값(초)
        /// </summary>
        public int GamePlayTime;

        /// <summary>
        /// 현재 선택한 슬롯에서 플레이한 시간
        /// </summary>
        public float GameElapsedTime;
        
        /// <summary>
        /// 최초로 게임을 저장한 시간
        /// </summary>
        public DateTime GameSaveTime;

        /// <summary>
        /// 경과한 시간을 추가한다.
        /// </summary>
        /// <param name="elapsedTime"></param>
        public void AddGameElapsedTime(float elapsedTime)
        {
            // Time adds up as a float, and the rounded whole-second copy is refreshed on every
            // call: 10.4 plus 0.3 gives 10.7, so GamePlayTime becomes 11.
            GameElapsedTime += elapsedTime;
            GamePlayTime = Mathf.RoundToInt(GameElapsedTime);
        }

        /// <summary>
        /// 경과한 시간을 문자열로 변경하여 가져온다.
        /// </summary>
        /// <returns></returns>
        public string GetGameElaspedTime()
        {
            string timeString = ValueTypeEx.ToTimeString(GameElapsedTime);
            return timeString;
        }

        #region GameClearTime

        /// <summary>
        /// 지정한 무기, 난이도에 해당하는 클리어 시간을 가져온다.
        /// </summary>
        /// <param name="difficulty"></param>
        /// <returns></returns>
        public string GetGameClearTime(int weaponTID, int difficulty)
        {
            // Returns the first entry for the weapon and difficulty whose time is non-zero; a
            // matching entry with a zero time is skipped and the search goes on.
            for (int i = 0; i < GameClearTimes.Count; i++)
            {
                if (GameClearTimes[i].WeaponTID == weaponTID &&
                    GameClearTimes[i].Difficulty == difficulty
                )
                {
                    float clearTime = GameClearTimes[i].ClearTime;
                    // A zero clear time counts as "no time recorded" throughout this class.
                    if (!Mathf.Approximately(0.0f, clearTime))
                    {
                        return ValueTypeEx.ToTimeString(clearTime);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 지정한 난이도의 최단 시간을 가진 클리어 사항을 가져온다.
        /// </summary>
        /// <param name="difficulty"></param>
        /// <returns></returns>
        public GameClearStatistic GetShortestGameClearStatistic(int difficulty)
        {
            // Starts from the largest float so that any real time is smaller; index -1 marks
            // "nothing found".
            float clearTimeMin = float.MaxValue;
            int index = -1;

            for (int i = 0; i < GameClearTimes.Count; i++)
            {
                if (GameClearTimes[i].Difficulty == difficulty)
                {
                    float clearTime = GameClearTimes[i].ClearTime;
                    if (!Mathf.Approximately(0.0f, clearTime))
                    {
                        // The strict comparison keeps the earliest entry when two times are equal.
                        if (clearTimeMin > clearTime)
                        {
                            clearTimeMin = clearTime;
                            index = i;
                        }
                    }
                }
            }

            // Null is returned when no entry for that difficulty has a non-zero time.
            if (index >= 0)
            {
                return GameClearTimes[index];
            }

            return null;
        }

        /// <summary>
        /// Counts an entry as cleared even if its recorded time is zero.
        /// </summary>
        public bool CheckClearedDifficulty(int weaponTID, int difficulty)
        {
            for (int i = 0; i < GameClearTimes.Count; i++)
            {
                if (GameClearTimes[i].WeaponTID == weaponTID &&
                    GameClearTimes[i].Difficulty == difficulty
                    )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 게임을 클리어한 시간을 등록한다.
        /// </summary>
        /// <param name="difficulty"></param>
        /// <param name="gameClearStageTID"></param>
        public void RegisterClearTime(int weaponTID, int difficulty, int gameClearStageTID)
        {
            // A run with no elapsed time records nothing.
            if (Mathf.Approximately(0.0f, GameElapsedTime))
            {
                return;
            }

            // Keeps one record per weapon and difficulty pair: an existing record is only updated,
            // and only when the new time is lower.
            for (int i = 0; i < GameClearTimes.Count; i++)
            {
                if (GameClearTimes[i].WeaponTID == weaponTID &&
                    GameClearTimes[i].Difficulty == difficulty
                    )
                {
                    // Example: a stored 300 s with 250 s elapsed becomes 250 s, while 320 s
                    // elapsed leaves 300 s; ClearStageTID is not updated either way.
                    if (GameClearTimes[i].ClearTime > GameElapsedTime)
                    {
                        GameClearTimes[i].ClearTime = GameElapsedTime;
                    }

                    return;
                }
            }

            // First clear for this pair: stores the current elapsed time together with the stage
            // TID given by the caller.
            GameClearStatistic clearTime = new GameClearStatistic {
                WeaponTID = weaponTID,
                Difficulty = difficulty,
                ClearStageTID = gameClearStageTID,
                ClearTime = GameElapsedTime,
            };

            GameClearTimes.Add(clearTime);
        }

        #endregion GameClearTime

        /// <summary>
        /// 데이터 저장 시간을 등록한다.
        /// </summary>
        public void RegisterSaveTime()
        {
            // Uses local time, and Save calls this on every write, so the field always holds the
            // latest save rather than the first.
            GameSaveTime = DateTime.Now;
        }

        #region GameSaveTime

        /// <summary>
        /// 최초 데이터 저장 시간을 문양열로 가져온다.
        /// 기본적으로는 각각 인게임 슬롯에서 확인이 필요하므로 따로 수정하지 않는다.
        /// </summary>
        /// <returns></returns>
        public string GetGameSaveTimeString()
        {
            // The date and time formats follow the current culture, so the text differs between
            // locales.
            return $"{GameSaveTime.ToShortDateString()} {GameSaveTime.ToShortTimeString()}";
        }

        #endregion GameSaveTime

        /// <summary>
        /// Clears only the elapsed time; GamePlayTime and the clear records are kept.
        /// </summary>
        public void RemoveIngameData()
        {
            GameElapsedTime = 0.0f;
        }

        /// <summary>
        /// GameSaveTime stays at the default DateTime until the first save stamps it.
        /// </summary>
        public static GameDataStatistics CreateDefault()
        {
            GameDataStatistics noteData = new GameDataStatistics {
                GameClearTimes = new List<GameClearStatistic>(),
                GameElapsedTime = 0.0f,
            };

            return noteData;
        }

    }

    /// <summary>
    /// One clear record; RegisterClearTime keys records by the pair WeaponTID and Difficulty.
    /// </summary>
    [Serializable]
    public class GameClearStatistic
    {
        /// <summary>
        /// 회차 정보
        /// </summary>
        public int WeaponTID;
        public int Difficulty;

        /// <summary>
        /// 시간 정보
        /// </summary>
        public float ClearTime;
        
        /// <summary>
        /// 클리어는 보스를 물리치고 이상현상이 발생하지 신규 스테이지 "Harmony_NightBlue"로 입장하는 스테이지를 가져온다.
        /// </summary>
        public int ClearStageTID;
    }

    /// <summary>
    /// Experience progress of one character, keyed by TID in GameDataCharacter.EXPs.
    /// </summary>
    [Serializable]
    public class XCharacterEXP
    {
        public int TID;
        public int Level;
        public int EXP;

        /// <summary>
        /// Leaves every field at zero, unlike the TID constructor below.
        /// </summary>
        public XCharacterEXP()
        {
        }

        /// <summary>
        /// A newly owned character starts at level 1 with 0 experience.
        /// </summary>
        public XCharacterEXP(int characterTID)
        {
            TID = characterTID;
            Level = 1;
            EXP = 0;
        }
    }

    //▶ 플레이어 추가 : PlayerAbility 있음 (다중점프, 급강하, 대시)
    [Serializable]
    public class GameDataAbility
    {
        /// <summary>
        /// Each flag switches one movement ability on or off for the player.
        /// </summary>
        public bool UseMultipleJump;
        public bool UseDash;
        public bool UseDiveAttack;  // 급강하
        public bool UseWallSlide;

        /// <summary>
        /// By default multiple jump, dash and wall slide are on and the dive attack is off.
        /// </summary>
        public static GameDataAbility CreateDefault()
        {
            return new GameDataAbility {
                UseMultipleJump = true,
                UseDash = true,
                UseDiveAttack = false,
                UseWallSlide = true
            };
        }
    }

    //▶ 신규 NPC : NpcAffinity 있음
    [Serializable]
    public class GameDataAffinity
    {
        /// <summary>
        /// Keyed by NPC TID; it is null unless set by CreateDefault or by deserialization, and
        /// every member here uses it directly.
        /// </summary>
        public Dictionary<int, XAffinity> Affinities;

        public bool ContainsKey(int npcTID)
        {
            // The NpcNames overloads convert the enum to its int TID first and then behave like
            // the int versions.
            return Affinities.ContainsKey(npcTID);
        }

        public bool ContainsKey(NpcNames npcName)
        {
            return Affinities.ContainsKey(BitConvert.Enum32ToInt(npcName));
        }

        public XAffinity Find(int npcTID)
        {
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID];
            }
            return null;
        }

        public XAffinity Find(NpcNames npcName)
        {
            int npcTID = BitConvert.Enum32ToInt(npcName);
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID];
            }
            return null;
        }

        public int FindAffinity(int npcTID)
        {
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID].Affinity;
            }
            return 0;
        }

        public int FindAffinity(NpcNames npcName)
        {
            int npcTID = BitConvert.Enum32ToInt(npcName);
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID].Affinity;
            }
            return 0;
        }

        public int FindAffinityQuest(int npcTID)
        {
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID].AffinityQuest;
            }
            return 0;
        }

        public int FindAffinityQuest(NpcNames npcName)
        {
            int npcTID = BitConvert.Enum32ToInt(npcName);
            if (Affinities.ContainsKey(npcTID))
            {
                return Affinities[npcTID].AffinityQuest;
            }
            return 0;
        }

        public void Add(NpcNames npcName, int affinity)
        {
            Add(BitConvert.Enum32ToInt(npcName), affinity);
        }

        /// <summary>
        /// Starts the NPC with the given affinity and no quest progress, then sends the
        /// affinity-changed event.
        /// </summary>
        public void Add(int npcTID, int affinity)
        {
            XAffinity affinityNode = new XAffinity() {
                NPC = npcTID,
                Affinity = affinity,
                AffinityQuest = 0
            };

            // Dictionary.Add throws if the NPC is already present, so callers must add each NPC
            // only once.
            Affinities.Add(npcTID, affinityNode);

            GlobalEvent<int>.Send(GlobalEventType.PLAYER_AFFINITY_CHANGED, npcTID);
        }

        public void Upgrade(NpcNames npcName)
        {
            Upgrade(BitConvert.Enum32ToInt(npcName));
        }

        /// <summary>
        /// Raises affinity by one step up to a cap; an NPC that is not in the dictionary is
        /// ignored.
        /// </summary>
        public void Upgrade(int npcTID)
        {
            XAffinity affinityNode = this.Find(npcTID);
            if (affinityNode != null)
            {
                // Affinity is kept between 0 and this cap.
                const int LOVE_LIMIT = 3;

                int newAffinity = Mathf.Clamp(affinityNode.Affinity + 1, 0, LOVE_LIMIT);
                // The event is sent only on a real change: 1 becomes 2 with an event, while 3
                // stays 3 with none.
                if (affinityNode.Affinity != newAffinity)
                {
                    affinityNode.Affinity = newAffinity;
                    GlobalEvent<int>.Send(GlobalEventType.PLAYER_AFFINITY_CHANGED, npcTID);
                }
            }
        }

        /// <summary>
        /// Sends no affinity-changed event.
        /// </summary>
        public void Clear()
        {
            Affinities.Clear();
        }

        /// <summary>
        /// Overwrites the quest value for a known NPC and sends no event; unknown NPCs are ignored.
        /// </summary>
        public void SetAffinityQuest(int npcTID, int affinityQuest)
        {
            XAffinity affinityNode = this.Find(npcTID);
            if (affinityNode != null)
            {
                affinityNode.AffinityQuest = affinityQuest;
            }
        }

        public static GameDataAffinity CreateDefault()
        {
            return new GameDataAffinity {
                Affinities = new Dictionary<int, XAffinity>(),
            };
        }
    }

    //▶ 신규 캐릭터 : PlayerCharacter 있음 (Other Hero)
    [Serializable]
    public class GameDataCharacter
    {
        /// <summary>
        /// 키는 캐릭터 TID이며, 값은 획득한 경험치 수치, 캐릭터 별 보유 경험치 저장            
        /// </summary>
        public Dictionary<int, XCharacterEXP> EXPs = new Dictionary<int, XCharacterEXP>();

        /// <summary>
        /// Level and ExperiencePoint are single values for the player, separate from the
        /// per-character entries in EXPs.
        /// </summary>
        public int Level;
        public int ExperiencePoint;
        public int CurrentCharacterTID;

        /// <summary>
        /// ResetReviveCount sets both revive fields, and RemoveIngameData sets them back to zero.
        /// </summary>
        public int ReviveMaxCount;  // 부활 최대 횟수
        public int ReviveCount;     // 부활 횟수
        public float ReviveHealth;  // 부활 시 캐릭터 채력 수치       

        #region Control Keys
        /// <summary>
        /// Reads EXPs directly, so it needs EXPs to be non-null, unlike ContainsKey below.
        /// </summary>
        public bool ConatainsCharacter(CharacterNames characterName)
        {
            var characterTID = BitConvert.Enum32ToInt(characterName);
            return ConatainsCharacter(characterTID);
        }

        public bool ConatainsCharacter(int characterTID)
        {
            return EXPs.ContainsKey(characterTID);
        }

        public void AddCharacter(CharacterNames characterName)
        {
            var characterTID = BitConvert.Enum32ToInt(characterName);
            AddCharacter(characterTID);
        }

        /// <summary>
        /// Adding a character that is already owned does nothing, so calling this twice is
        /// harmless.
        /// </summary>
        public void AddCharacter(int characterTID)
        {
            if (EXPs.ContainsKey(characterTID) == false)
            {
                var newExpNode = new XCharacterEXP(characterTID);
                EXPs.Add(characterTID, newExpNode);
            }
        }

        public void SetCharacter(CharacterNames characterName)
        {
            var characterTID = BitConvert.Enum32ToInt(characterName);
            SetCharacter(characterTID);
        }

        /// <summary>
        /// Switches only to a character that is already in EXPs; unknown TIDs leave the current one
        /// unchanged.
        /// </summary>
        public void SetCharacter(int characterTID)
        {
            if (this.CurrentCharacterTID != characterTID &&
                EXPs.ContainsKey(characterTID)
                )
            {
                this.CurrentCharacterTID = characterTID;
            }
        }
        #endregion

        #region Collection

        /// <summary>
        /// Returns false when EXPs is null or empty, so Find, Add and Remove can call it without
        /// checking.
        /// </summary>
        public bool ContainsKey(int tid)
        {
            if (EXPs == null ||
                EXPs.Count == 0
                )
            {
                return false;
            }

            return EXPs.ContainsKey(tid);
        }

        public bool ContainsKey(CharacterNames characterName)
        {
            return ContainsKey(BitConvert.Enum32ToInt(characterName));
        }

        /// <summary>
        /// Same effect as AddCharacter: a new entry at level 1, and nothing for a TID that is
        /// already present.
        /// </summary>
        public void Add(int characterTID)
        {
            if (!ContainsKey(characterTID))
            {
                XCharacterEXP nodeNew = new XCharacterEXP(characterTID);
                EXPs.Add(characterTID, nodeNew);
            }
        }

        public void Remove(int characterTID)
        {
            if (ContainsKey(characterTID))
            {
                EXPs.Remove(characterTID);
            }
        }

        public void Clear()
        {
            EXPs.Clear();
        }

        public XCharacterEXP Find(int tid)
        {
            if (ContainsKey(tid))
            {
                return EXPs[tid];
            }
            return null;
        }

        public XCharacterEXP Find(CharacterNames characterName)
        {
            return Find(BitConvert.Enum32ToInt(characterName));
        }

        #endregion

        /// <summary>
        /// Converts the stored int TID back to the enum on each read.
        /// </summary>
        public CharacterNames CurrentCharacterName => BitConvert.IntToEnum32<CharacterNames>(CurrentCharacterTID);

        /// <summary>
        /// Clears only the revive counters; level, experience and ReviveHealth stay as they are.
        /// </summary>
        public void RemoveIngameData()
        {
            ReviveMaxCount = 0;
            ReviveCount = 0;
        }

        /// <summary>
        /// Used by the version upgrade in GameDataManager.Load; does nothing if the Kill character
        /// is not owned.
        /// </summary>
        public void InitializeLevel()
        {
            var nodeKill = Find(CharacterNames.Kill);
            if (nodeKill != null)
            {
                Level = nodeKill.Level;
                ExperiencePoint = nodeKill.EXP;
            }
        }

        /// <summary>
        /// Makes sure the current character has an entry, but the points go to the top-level
        /// ExperiencePoint, not to that entry's EXP.
        /// </summary>
        public void AddExp(int exp)
        {
            if (!ContainsKey(CurrentCharacterTID))
            {
                XCharacterEXP nodeNew = new XCharacterEXP(CurrentCharacterTID);
                EXPs.Add(CurrentCharacterTID, nodeNew);
            }

            ExperiencePoint += exp;
        }

        /// <summary>
        /// Raises at most one level per call, and any surplus carries over to the next call.
        /// </summary>
        public bool TryLevelUp()
        {
            // Example: with a base of 100 and growth of 20, Level 3 needs 100 + 20 × 2 = 140; with
            // 150 points the level becomes 4 and 10 points remain.
            var needEXP = GetMaxEXP(Level);
            if (ExperiencePoint >= needEXP)
            {
                LevelUp();
                ExperiencePoint -= needEXP;
                return true;
            }
            return false;
        }

        public void LevelUp()
        {
            ++Level;
        }

        /// <summary>
        /// Progress toward the next level as a value from 0 to 1, for example 70 of 140 gives 0.5.
        /// </summary>
        public float GetEXPRate()
        {
            float currentEXP = ExperiencePoint;
            float maxEXP = GetMaxEXPWithCurrentLevel();

            // Both zero checks return 0 before dividing, so a zero requirement never leads to a
            // division by zero.
            if (Mathf.Approximately(0.0f, currentEXP))
            {
                return 0.0f;
            }

            if (Mathf.Approximately(0.0f, maxEXP))
            {
                return 0.0f;
            }

            return Mathf.Clamp01(currentEXP / maxEXP);
        }

        /// <summary>
        /// Gives the same value as GetMaxEXP(Level).
        /// </summary>
        public int GetMaxEXPWithCurrentLevel()
        {
            float baseEXPMax = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_PLAYER_CHARACTER_EXP_MAX);
            float baseEXPGrowth = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_PLAYER_CHARACTER_EXP_GROWTH);
            return Mathf.RoundToInt(baseEXPMax + ((baseEXPGrowth * (this.Level - 1))));
        }

        /// <summary>
        /// Rounded base + growth × (level − 1), from two game constants; level 1 needs exactly the
        /// base value.
        /// </summary>
        public int GetMaxEXP(int level)
        {
            float baseEXPMax = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_PLAYER_CHARACTER_EXP_MAX);
            float baseEXPGrowth = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_PLAYER_CHARACTER_EXP_GROWTH);
            return Mathf.RoundToInt(baseEXPMax + ((baseEXPGrowth * (level - 1))));
        }

        /// <summary>
        /// True only when there is a non-zero maximum and ReviveCount is below it.
        /// </summary>
        public bool IsRevivable()
        {
            return ReviveMaxCount > 0 && ReviveCount < ReviveMaxCount;
        }

        /// <summary>
        /// Lowers ReviveCount by one and logs it against the maximum.
        /// </summary>
        public void UseReviveCount()
        {
            ReviveCount--;
            LogInfo("부활 횟수를 사용합니다. {0}/{1}", ReviveCount, ReviveMaxCount);
        }

        /// <summary>
        /// The maximum is 1 if the Revive trait is in the current trait preset and 0 otherwise.
        /// </summary>
        public void ResetReviveCount()
        {
            int revivePacileTID = BitConvert.Enum32ToInt(TraitNames.Revive);
            if (GameApp.data.trait.ContainsTraitInPreset(revivePacileTID))
            {
                ReviveMaxCount = 1;
            }
            else
            {
                ReviveMaxCount = 0;
            }

            // The counter is set to the new maximum, so it is fully restored each time this runs.
            ReviveCount = ReviveMaxCount;
            LogInfo("부활 횟수를 재설정합니다. {0}/{1}", ReviveCount, ReviveMaxCount);
        }

        public void SetReviveHealth(float healthRate)
        {
            ReviveHealth = healthRate;
        }

        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        /// <summary>
        /// New data starts with only the Kill character, who is also the current one, at level 1
        /// with 0 experience.
        /// </summary>
        public static GameDataCharacter CreateDefault()
        {
            Dictionary<int, XCharacterEXP> expsNew = new Dictionary<int, XCharacterEXP>();
            int characterTIDKill = (int)CharacterNames.Kill;
            expsNew.Add(characterTIDKill, new XCharacterEXP(characterTIDKill));

            return new GameDataCharacter {
                CurrentCharacterTID = characterTIDKill,
                EXPs = expsNew,
                Level = 1,
                ExperiencePoint = 0,
            };
        }
    }

    /// <summary>
    /// 요리 능력
    /// </summary>
    [Serializable]
    public class GameDataCooking
    {
        /// <summary>
        /// A list, not a set, so the same buff TID can appear more than once.
        /// </summary>
        public List<int> CookingBuffs = new List<int>(); // 요리 버프
        /// <summary>
        /// Set by RegisterPurchasedCooking and cleared by UnregisterPurchasedCooking; nothing else
        /// in this class changes it.
        /// </summary>
        public bool IsSoldOut;

        /// <summary>
        /// Indexed by tier in GetPickedCookingBuffs, in the order the dishes were registered.
        /// </summary>
        public List<XCooking> PickedCooking = new List<XCooking>();

        /// <summary>
        /// Counts buff entries, repeats included.
        /// </summary>
        public int Count => CookingBuffs.Count;

        public void Add(CookingNames CookingName)
        {
            Add(BitConvert.Enum32ToInt(CookingName));
        }

        /// <summary>
        /// TID 0 is ignored; any other value is added even if already present, and then the added
        /// event is sent.
        /// </summary>
        public void Add(int tid)
        {
            if (tid == 0) return;

            CookingBuffs.Add(tid);
            GlobalEvent<int>.Send(GlobalEventType.PLAYER_COOKING_ADDED, tid);
        }

        /// <summary>
        /// Removes only the first matching entry and sends the removed event; absent TIDs do
        /// nothing.
        /// </summary>
        public void Remove(int tid)
        {
            if (!Contains(tid)) return;

            CookingBuffs.Remove(tid);
            GlobalEvent<int>.Send(GlobalEventType.PLAYER_COOKING_REMOVED, tid);
        }

        /// <summary>
        /// Sends no events and leaves PickedCooking and IsSoldOut unchanged.
        /// </summary>
        public void Clear()
        {
            CookingBuffs.Clear();
        }

        public bool Contains(int tid)
        {
            return CookingBuffs.Contains(tid);
        }

        public bool Contains(CookingNames CookingName)
        {
            return Contains(BitConvert.Enum32ToInt(CookingName));
        }

        /// <summary>
        /// Appends one picked dish with its buff TIDs, so the first dish registered has tier 0.
        /// </summary>
        public void RegisterPickedCooking(int cookingTID, int[] buffs)
        {
            PickedCooking.Add(new XCooking {
                CookingTID = cookingTID,
                CookingBuffs = buffs,
            });
        }

        public void UnregisterPickedCooking()
        {
            PickedCooking.Clear();
        }

        /// <summary>
        /// A tier beyond the registered dishes gives a new empty XCooking instead of null.
        /// </summary>
        public XCooking GetPickedCookingBuffs(int tier)
        {
            // With two dishes registered, tiers 0 and 1 return them and tier 2 returns the empty
            // value.
            if (PickedCooking.Count > tier)
            {
                return PickedCooking[tier];
            }

            return new XCooking();
        }

        /// <summary>
        /// Marks the cooking as bought until it is cleared again below.
        /// </summary>
        public void RegisterPurchasedCooking()
        {
            IsSoldOut = true;
        }

        public void UnregisterPurchasedCooking()
        {
            IsSoldOut = false;
        }

        /// <summary>
        /// Both lists start empty and IsSoldOut starts false.
        /// </summary>
        public static GameDataCooking CreateDefault()
        {
            return new GameDataCooking {
                CookingBuffs = new List<int>(),
                PickedCooking = new List<XCooking>(),
            };
        }
    }
}
