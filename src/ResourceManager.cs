/*
 * Loads assets and spawns game objects and UI widgets through static helpers that callers reach by
 * name. Resources-folder loads go through a static path-keyed cache that ClearCache empties.
 * Prefabs come by name from AssetManager and are cloned, through the LeanPool object pool by
 * default. Most UI spawners parent the clone under a CanvasManager canvas, bind its UIFollowObject
 * to a world transform, and configure the widget. Entity spawners zero the clone's local position
 * under its parent. VFX spawners first ask VFXManager whether a per-prefab count limit has been
 * reached. Failures return null, and most of them also log an error.
 */
using System.Collections.Generic;
using System.Text;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    //
    // The Resources system is a simple way of having non-editor code load content from inside a directory called Resources.
    //
    public class ResourceManager
    {
        /// <summary>
        /// Returns the object cached under path, calling Resources.Load only on the first request
        /// for that path. An empty or null path logs an error and returns null. The result is
        /// stored even when it is null, so a missing asset keeps returning null on every later call
        /// until ClearCache runs. The cache is keyed by path alone, not by T.
        /// </summary>
        public static T LoadResources<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path))
            {
                Log.Error("Faild to load resources. path is null.");
                return null;
            }

            // The test is ContainsKey, not a null test, so a path whose load produced null is not
            // retried.
            if (!resourcesCache.ContainsKey(path))
            {
                resourcesCache[path] = Resources.Load<T>(path);
            }

            return (T)resourcesCache[path];
        }

        /// <summary>
        /// Prefabs are looked up through AssetManager rather than the Resources cache, so
        /// ClearCache does not affect them. Every name-based spawn helper below reaches its prefab
        /// through this method. Only an empty name is logged here.
        /// </summary>
        public static GameObject LoadGameObject(string prefabName)
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                Log.Error("Faild to load resources. prefab name is null.");
                return null;
            }

            return AssetManager.GetPrefab(prefabName);
        }

        /// <summary>
        /// An empty name returns null without logging. A non-empty name that AssetManager cannot
        /// find is logged before null is returned. The caller gets the AudioClip held by the asset
        /// data, not the data object.
        /// </summary>
        public static AudioClip LoadClip(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            AudioAssetData audioAssetData = AssetManager.GetAudio(fileName);
            if (audioAssetData == null)
            {
                Log.Error("Failed to load audio asset. {0}", fileName);
                return null;
            }

            return audioAssetData.Clip;
        }

        /// <summary>
        /// PathManager turns the file name into a Resources path, and the sprite is then loaded
        /// through the cache. An empty resolved path is logged and gives null. For example, if
        /// FindImagePath returns "P", the sprite is cached under "P", and later calls for the same
        /// file name skip Resources.Load.
        /// </summary>
        public static Sprite LoadSprite(string fileName)
        {
            string texturePath = PathManager.FindImagePath(fileName);
            if (string.IsNullOrEmpty(texturePath))
            {
                Log.Error("Failed to load sprite. {0}", fileName);
                return null;
            }

            return LoadResources<Sprite>(texturePath);
        }

        /// <summary>
        /// Loads every Sprite stored at texturePath and searches them by name, with the first
        /// sprite whose name matches winning. The cache is written but never read here, so each
        /// call reloads the whole set.
        /// </summary>
        public static Sprite LoadSpriteInTexture(string texturePath, string iconName)
        {
            if (!string.IsNullOrEmpty(texturePath))
            {
                Sprite[] sprites = Resources.LoadAll<Sprite>(texturePath);
                for (int i = 0; i < sprites.Length; i++)
                {
                    Sprite sprite = sprites[i];
                    if (sprite.name == iconName)
                    {
                        // The static StringBuilder is shared by every call, so it is cleared
                        // before the key is built.
                        stringBuilder.Clear();
                        // The key joins path and icon with a slash. For example, "Icons/Skills"
                        // and "Fire" give "Icons/Skills/Fire", and a later LoadResources<Sprite>
                        // with that exact string returns this sprite without calling
                        // Resources.Load.
                        stringBuilder.AppendFormat("{0}/{1}", texturePath, iconName);
                        // Dictionary.Add throws on an existing key, so a second lookup of the same
                        // icon leaves the first cached entry in place.
                        if (!resourcesCache.ContainsKey(stringBuilder.ToString()))
                        {
                            resourcesCache.Add(stringBuilder.ToString(), sprite);
                        }
                        return sprite;
                    }
                }
            }

            // Reached when texturePath is empty or no sprite at that path has the requested name.
            Log.Error("Failed to load sprite in texture. {0}", iconName, texturePath);
            return null;
        }

        /// <summary>
        /// Drops every cached entry, including stored nulls and the keys written by
        /// LoadSpriteInTexture. The next LoadResources for any path calls Resources.Load again.
        /// </summary>
        public static void ClearCache()
        {
            resourcesCache.Clear();
        }

        // Prefab ----------------------------

        private static StringBuilder stringBuilder = new StringBuilder();
        /// <summary>
        /// Shared by LoadResources, LoadSpriteInTexture and ClearCache. Values are stored as
        /// object, can be null, and are cast to the requested type when read.
        /// </summary>
        private static Dictionary<string, object> resourcesCache = new Dictionary<string, object>();

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefabName">프리팹 이름</param>
        /// <param name="parent">Parent transform</param>
        public static T SpawnPrefab<T>(string prefabName, Transform parent)
        {
            // Takes the pooled path. The clone gets the prefab's own position and rotation and is
            // parented to parent, and the component is searched on the clone's root only.
            GameObject clone = SpawnPrefab(prefabName, parent);
            if (clone != null)
            {
                return clone.GetComponent<T>();
            }
            return default;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefabName">프리팹 이름</param>
        /// <param name="position">월드 좌표 생성 위치</param>
        public static T SpawnPrefab<T>(string prefabName, Vector3 position)
        {
            // The clone is placed at the given world position with the prefab's rotation and no
            // parent.
            GameObject clone = SpawnPrefab(prefabName, position);
            if (clone != null)
            {
                return clone.GetComponent<T>();
            }
            return default;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefabName">프리팹 이름</param>
        public static GameObject SpawnPrefab(string prefabName)
        {
            // With no parent given, this resolves to the Transform overload with parent null and
            // pooling on, so the clone starts at the prefab's saved position at the scene root.
            GameObject prefab = LoadGameObject(prefabName);
            if (prefab != null)
            {
                return Instantiate(prefab);
            }

            return null;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        public static GameObject SpawnPrefab(string prefabName, Transform parent)
        {
            GameObject prefab = LoadGameObject(prefabName);
            if (prefab != null)
            {
                return Instantiate(prefab, parent);
            }

            return null;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefabName">프리팹 이름</param>
        public static GameObject SpawnPrefab(string prefabName, Vector3 position)
        {
            GameObject prefab = LoadGameObject(prefabName);
            if (prefab != null)
            {
                return Instantiate(prefab, position);
            }

            return null;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefab">프리팹</param>
        /// <param name="parent">부모 트랜스폼</param>
        public static GameObject Instantiate(GameObject prefab, Transform parent = null, bool usePool = true)
        {
            // A null prefab is logged and gives null before any pool or Instantiate call is made.
            if (prefab == null)
            {
                Log.Error("Failed to instantiate prefab. prafab is null.");
                return null;
            }

            if (usePool)
            {
                // LeanPool reuses an inactive clone of this prefab when one is pooled, so the
                // clone can keep state from its last use. The spawn pose is copied from the
                // prefab's transform, so the prefab's saved world position and rotation become the
                // clone's starting pose.
                return Lean.Pool.LeanPool.Spawn(prefab, prefab.transform.position, prefab.transform.rotation, parent, true);
            }
            else
            {
                // With pooling off, a plain Unity clone is made with the same pose and parent.
                return Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation, parent);
            }
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefab">프리팹</param>
        /// <param name="position">월드 좌표 생성 위치</param>
        public static GameObject Instantiate(GameObject prefab, Vector3 position, bool usePool = true)
        {
            if (prefab == null)
            {
                Log.Error("Failed to instantiate prefab. prafab is null.");
                return null;
            }

            if (usePool)
            {
                // The caller's world position is used, while rotation still comes from the prefab
                // and the clone has no parent.
                return Lean.Pool.LeanPool.Spawn(prefab, position, prefab.transform.rotation, null, true);
            }
            else
            {
                return Object.Instantiate(prefab, position, prefab.transform.rotation);
            }
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefab">프리팹</param>
        /// <param name="parent">부모 트랜스폼</param>
        public static T Instantiate<T>(GameObject prefab, Transform parent = null, bool usePool = true)
        {
            // The clone is made through the non-generic overload with the same pooling choice, and
            // T is looked up on its root. A missing clone or component gives default.
            GameObject clone = Instantiate(prefab, parent, usePool);
            if (clone != null)
            {
                return clone.GetComponent<T>();
            }
            return default;
        }

        /// <summary>
        /// 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefab">프리팹</param>
        /// <param name="position">월드 좌표 생성 위치</param>
        public static T Instantiate<T>(GameObject prefab, Vector3 position, bool usePool = true)
        {
            GameObject clone = Instantiate(prefab, position, usePool);
            if (clone != null)
            {
                return clone.GetComponent<T>();
            }
            return default;
        }

        /// <summary>
        /// 프리팹을 삭제합니다.
        /// </summary>
        /// <param name="clone">프리팹 인스턴스</param>
        /// <param name="delay">삭제될 때까지 대기 시간</param>
        public static void Despawn(GameObject clone, float delay = 0f)
        {
            // Hands the clone to LeanPool after delay seconds, or at once when delay is 0. Pooled
            // clones returned this way are handed out again by later Spawn calls, which is why the
            // setup helpers below reset widget state after spawning.
            Lean.Pool.LeanPool.Despawn(clone, delay);
        }

        // Follow Object ----------------------------

        /// <summary>
        /// 프로그래스 바 프리팹을 생성합니다.
        /// </summary>
        /// <param name="prefabName">프리팹 이름</param>
        /// <param name="follow">따라 다닐 오브젝트</param>
        /// <param name="offset">스크린 오프셋</param>
        private static UIProgressBar SpawnProgressBar(string prefabName, Transform follow, Vector2 offset)
        {
            // Unlike most UI helpers in this class, the bar is spawned with no parent and no
            // canvas lookup.
            GameObject clone = SpawnPrefab(prefabName);
            if (clone == null)
            {
                return null;
            }

            UIFollowObject followObject = clone.GetComponent<UIFollowObject>();
            if (followObject != null)
            {
                followObject.Setup(follow);

                // An offset that IsZero reports as zero keeps the prefab's own ScreenOffset, and
                // any other value replaces it. That is how SpawnMonsterHealthBar(follow) keeps the
                // default by passing Vector2.zero.
                if (!offset.IsZero())
                {
                    followObject.ScreenOffset = offset;
                }
            }

            UIProgressBar progressBar = clone.GetComponent<UIProgressBar>();
            if (progressBar != null)
            {
                // Value text, description text and fill are cleared before the fade-in, so a
                // reused pooled bar starts blank. Callers set the real values after this returns.
                progressBar.SetValueText(null);
                progressBar.SetDescText(null);
                progressBar.SetFillAmount(0f);
                progressBar.FadeIn();
            }
            else
            {
                // Reached when the clone's root has no UIProgressBar, and null is returned.
                Log.Error("Failed to spawn progress bar. {0}", prefabName);
            }

            return progressBar;
        }

        /// <summary>
        /// 몬스터 체력바 프리팹을 생성합니다.
        /// </summary>
        /// <param name="follow">따라 다닐 오브젝트</param>
        public static UIProgressBar SpawnMonsterHealthBar(Transform follow)
        {
            // This overload does not assign UseValueText, while the overload with an offset
            // applies the game option.
            return SpawnProgressBar("UIMonsterHealthBar", follow, Vector2.zero);
        }

        /// <summary>
        /// 몬스터 체력바 프리팹을 생성합니다.
        /// </summary>
        /// <param name="follow">따라 다닐 오브젝트</param>
        /// <param name="offset">스크린 오프셋</param>
        public static UIProgressBar SpawnMonsterHealthBar(Transform follow, Vector2 offset)
        {
            UIProgressBar progressBar = SpawnProgressBar("UIMonsterHealthBar", follow, offset);
            if (progressBar != null)
            {
                // GameOption.ShowMonsterHealthValue is read once at spawn, so a later change to
                // the option does not reach this bar through this code.
                progressBar.UseValueText = GameOption.ShowMonsterHealthValue;
            }
            return progressBar;
        }

        /// <summary>
        /// 정예 몬스터 체력바 프리팹을 생성합니다.
        /// </summary>
        public static UIProgressBar SpawnEliteHealthBar(Transform follow, Vector2 offset)
        {
            UIProgressBar progressBar = SpawnProgressBar("UIEliteHealthBar", follow, offset);
            if (progressBar != null)
            {
                // Elite health bars follow the same monster-health option as ordinary monster
                // bars.
                progressBar.UseValueText = GameOption.ShowMonsterHealthValue;
            }
            return progressBar;
        }

        /// <summary>
        /// 정예 몬스터 보호막 바 프리팹을 생성합니다.
        /// </summary>
        public static UIProgressBar SpawnEliteBarrierBar(Transform follow, Vector2 offset)
        {
            UIProgressBar progressBar = SpawnProgressBar("UIEliteBarrierBar", follow, offset);
            if (progressBar != null)
            {
                // The elite barrier bar also reads the monster-health option rather than an option
                // of its own.
                progressBar.UseValueText = GameOption.ShowMonsterHealthValue;
            }
            return progressBar;
        }

        /// <summary>
        /// 플레이어 보호막 바 프리팹을 생성합니다.
        /// </summary>
        public static UIProgressBar SpawnPlayerBarrierBar(Transform follow, Vector2 offset)
        {
            // Player barrier, stage-port and ammo bars do not assign UseValueText.
            return SpawnProgressBar("UIPlayerBarrierBar", follow, offset);
        }

        /// <summary>
        /// 스테이지 포탈 이동 진행 바 프리팹을 생성합니다.
        /// </summary>
        public static UIProgressBar SpawnStagePortBar(Transform follow, Vector2 offset)
        {
            return SpawnProgressBar("UIStagePortBar", follow, offset);
        }

        /// <summary>
        /// 탄약 프로그래스 바 프리팹을 생성합니다.
        /// </summary>
        public static UIProgressBar SpawnAmmoProgressBar(Transform follow, Vector2 offset)
        {
            return SpawnProgressBar("UIAmmoProgressBar", follow, offset);
        }

        public static UIStackGroup SpawnStackGroup(Transform followPoint)
        {
            string prefebName = "UIStackGroup";
            if (string.IsNullOrEmpty(prefebName))
            {
                return null;
            }

            // The widget is parented under the IngameVFX canvas. If that canvas is not found, null
            // is returned without logging.
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            // Parenting under the canvas transform keeps the clone in that canvas's hierarchy. The
            // pooled path still starts it at the prefab's saved world position.
            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIStackGroup stackGroup = clone.GetComponent<UIStackGroup>();
                if (stackGroup != null)
                {
                    // DeactiveAll runs before the group is handed back, so a fresh or reused group
                    // starts with nothing shown.
                    stackGroup.DeactiveAll();
                    return stackGroup;
                }
            }

            // Reached when no clone was made or its root lacks UIStackGroup.
            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIEliteAbilityGroup SpawnEliteStateGroup(Transform followPoint)
        {
            string prefebName = "UIEliteStateGroup";

            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIEliteAbilityGroup eliteGroup = clone.GetComponent<UIEliteAbilityGroup>();
                if (eliteGroup != null)
                {
                    // DeactiveAll runs before returning, so a reused group starts with nothing
                    // shown.
                    eliteGroup.DeactiveAll();
                    return eliteGroup;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UICountdown SpawnCountdown(int count, Transform target)
        {
            string prefebName = "UICountdown";

            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UICountdown countdown = clone.GetComponent<UICountdown>();
                if (countdown != null)
                {
                    // The countdown is started with count before the follow target is set.
                    countdown.StartCountdown(count);
                    countdown.SetFollowTarget(target);
                    return countdown;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIFollowText SpawnFollowText(string content, Transform target)
        {
            string prefebName = "UIFollowText";

            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowText followText = clone.GetComponent<UIFollowText>();
                if (followText != null)
                {
                    // The text is set before the follow target.
                    followText.SetText(content);
                    followText.SetFollowTarget(target);
                    return followText;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UISpeechBubble SpawnSpeechBubble(NpcNames talkCharacter, TutorialNames tutorial, bool isComplete, int affinity, Transform[] targets)
        {
            string prefebName = "UISpeechBubble";

            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UISpeechBubble followText = clone.GetComponent<UISpeechBubble>();
                if (followText != null)
                {
                    // The bubble is configured from the NPC, tutorial, completion flag and
                    // affinity. It then receives its follow targets and only after that is opened.
                    followText.Setup(talkCharacter, tutorial, isComplete, affinity);
                    followText.SetFollowTargets(targets);
                    followText.Open();
                    return followText;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIExclamation SpawnUIExclamation(Transform follow)
        {
            string prefebName = "UIExclamation";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject followObject = clone.GetComponent<UIFollowObject>();
                if (followObject != null)
                {
                    followObject.Setup(follow);
                }

                // Unlike the other spawners, a missing UIExclamation is not logged. The follow
                // wiring still happens, and the GetComponent result, possibly null, is returned.
                return clone.GetComponent<UIExclamation>();
            }

            return null;
        }

        public static UIInteraction SpawnInteractionCommand(CommandNames commandName, Vector3 worldOffset)
        {
            // A player character is needed because the widget follows the player's
            // InteractionPoint rather than a caller-supplied transform.
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIInteraction";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    // The caller's worldOffset is stored on the follow component before Setup
                    // binds it to the player's InteractionPoint.
                    follow.WorldOffset = worldOffset;
                    follow.Setup(CharacterManager.playerCharacter.InteractionPoint);
                }

                UIInteraction interaction = clone.GetComponent<UIInteraction>();
                if (interaction != null)
                {
                    // The one command name drives both the label and the icon.
                    interaction.SetCommandText(commandName);
                    interaction.SetCommandIcon(commandName);
                    return interaction;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIInteraction SpawnInteraction(string key, Transform followPoint)
        {
            // Returns null when no player exists, even though the follow point comes from the
            // caller.
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIInteraction";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIInteraction interaction = clone.GetComponent<UIInteraction>();
                if (interaction != null)
                {
                    // The icon is fixed to the Interaction command, and the label comes from a
                    // string key instead of a command name.
                    interaction.SetCommandIcon(CommandNames.Interaction);
                    interaction.SetTextStringKey(key);
                    return interaction;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIInteraction SpawnTalkInteraction(string key, Transform followPoint)
        {
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIInteraction";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIInteraction interaction = clone.GetComponent<UIInteraction>();
                if (interaction != null)
                {
                    // Same as SpawnInteraction except that the icon is the Talk command.
                    interaction.SetCommandIcon(CommandNames.Talk);
                    interaction.SetTextStringKey(key);
                    return interaction;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIPriceInteraction SpawnPriceInteraction(CurrencyNames currenyName, int price, Transform followPoint)
        {
            string prefebName = "UIPriceInteraction";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIPriceInteraction interaction = clone.GetComponent<UIPriceInteraction>();
                if (interaction != null)
                {
                    // The currency and amount are passed together in one call.
                    interaction.SetPrice(currenyName, price);
                    return interaction;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UITutorialManual SpawnTutorialManual(CommandNames commandName, Transform target)
        {
            string prefebName = "UITutorialManual";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(target);
                }

                UITutorialManual interaction = clone.GetComponent<UITutorialManual>();
                if (interaction != null)
                {
                    // Setup runs before the spawn animation plays.
                    interaction.Setup(commandName);
                    interaction.PlaySpawnAnimation();
                    return interaction;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIGearDetails SpawnGearDetails(GearNames gearName, Grades grade, Transform followPoint)
        {
            // The detail panels for gear, risk gear and weapons all require a player character
            // before spawning.
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIGearDetails";
            // Detail panels go under the Ingame canvas, not IngameVFX like the widgets above.
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.Ingame);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIGearDetails details = clone.GetComponent<UIGearDetails>();
                if (details != null)
                {
                    details.Setup(gearName, grade);
                    return details;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static UIRiskGearDetails SpawnRiskGearDetails(GearNames gearName, Transform followPoint)
        {
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIRiskGearDetails";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.Ingame);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIRiskGearDetails details = clone.GetComponent<UIRiskGearDetails>();
                if (details != null)
                {
                    // Risk gear details take only the gear name, with no grade.
                    details.Setup(gearName);
                    return details;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }


        public static UIWeaponDetails SpawnWeaponDetails(WeaponNames WeaponName, Transform followPoint)
        {
            if (CharacterManager.playerCharacter == null)
            {
                return null;
            }

            string prefebName = "UIWeaponDetails";
            CanvasOrder order = CanvasManager.Get(CanvasOrderNames.Ingame);
            if (order == null)
            {
                return null;
            }

            GameObject clone = SpawnPrefab(prefebName, order.transform);
            if (clone != null)
            {
                UIFollowObject follow = clone.GetComponent<UIFollowObject>();
                if (follow != null)
                {
                    follow.Setup(followPoint);
                }

                UIWeaponDetails details = clone.GetComponent<UIWeaponDetails>();
                if (details != null)
                {
                    // Weapon details are set up from the weapon name alone.
                    details.Setup(WeaponName);
                    return details;
                }
            }

            Log.Error("Failed to spawn '{0}'.", prefebName);
            return null;
        }

        public static StackEntity SpawnStackEntity(Transform parent = null)
        {
            string prefebName = "StackEntity";
            StackEntity clone = SpawnPrefab<StackEntity>(prefebName, parent);
            if (clone != null)
            {
                // The pooled spawn starts the clone at the prefab's saved world position. Zeroing
                // the local position moves it to the parent's origin, or to the world origin when
                // parent is null.
                clone.transform.localPosition = Vector3.zero;
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefebName);
            }
            return clone;
        }

        public static BuffEntity SpawnBuffEntity(Transform parent = null)
        {
            string prefebName = "BuffEntity";
            BuffEntity clone = SpawnPrefab<BuffEntity>(prefebName, parent);
            if (clone != null)
            {
                clone.transform.localPosition = Vector3.zero;
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefebName);
            }
            return clone;
        }

        public static PassiveEntity SpawnPassiveEntity(Transform parent = null)
        {
            string prefebName = "PassiveEntity";
            PassiveEntity clone = SpawnPrefab<PassiveEntity>(prefebName, parent);
            if (clone != null)
            {
                clone.transform.localPosition = Vector3.zero;
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefebName);
            }
            return clone;
        }

        public static AttackEntity SpawnAttackEntity(Character owner, HitmarkNames hitmarkName, Transform parent)
        {
            // A clone of the hitmark data is looked up first. If none is found, the base prefab
            // name is logged and null is returned.
            HitmarkData dataClone = JsonDataManager.FindHitmarkDataClone(hitmarkName);
            if (dataClone != null)
            {
                string prefebName = "AttackEntity";
                // The enum value picks the prefab. None uses "AttackEntity", and any other value X
                // gives "AttackXEntity".
                if (dataClone.AttackEntityType != AttackEntityTypes.None)
                {
                    prefebName = $"Attack{dataClone.AttackEntityType}Entity";
                }

                AttackEntity clone = SpawnPrefab<AttackEntity>(prefebName, parent);
                if (clone != null)
                {
                    // Owner and hitmark name are assigned before Initialize is called, and the
                    // clone is moved to the parent's origin last.
                    clone.SetOwner(owner);
                    clone.HitmarkName = hitmarkName;
                    clone.Initialize();
                    clone.transform.localPosition = Vector3.zero;
                    return clone;
                }
                else
                {
                    Log.Error("Failed to spawn '{0}'. hitmarkName: {1}", prefebName, hitmarkName.ToLogString());
                }
            }
            else
            {
                Log.Error("Failed to spawn 'AttackEntity'. hitmarkName: {0}", hitmarkName.ToLogString());
            }

            return null;
        }

        public static ActiveGearEntity SpawnActiveGearEntity(Transform parent)
        {
            string prefebName = "ActiveGearEntity";
            ActiveGearEntity clone = SpawnPrefab<ActiveGearEntity>(prefebName, parent);
            if (clone != null)
            {
                clone.transform.localPosition = Vector3.zero;
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefebName);
            }
            return clone;
        }

        /// <summary>
        /// A failed prefab lookup returns null. LoadGameObject only logs empty names, so an unknown
        /// name may return null without a log from this class.
        /// </summary>
        public static AutoDespawn SpawnVFX(string prefabName, Transform parent, bool facingRight)
        {
            GameObject prefab = LoadGameObject(prefabName);
            if (prefab == null)
            {
                return null;
            }

            return SpawnVFX(prefab, parent, facingRight);
        }

        public static AutoDespawn SpawnVFX(string prefabName, Vector3 position, bool facingRight)
        {
            GameObject prefab = LoadGameObject(prefabName);
            if (prefab == null)
            {
                return null;
            }

            return SpawnVFX(prefab, position, facingRight);
        }

        public static AutoDespawn SpawnVFX(GameObject prefab, Vector3 position, bool facingRight)
        {
            // For prefabs that VFXManager limits, reaching the maximum makes this call despawn the
            // oldest live instance and return null instead of spawning. For example, with a limit
            // of 3 and three alive, the first is removed and nothing spawns, so the next call
            // finds room.
            if (VFXManager.CheckUseLimitCount(prefab.name))
            {
                if (VFXManager.CheckVFXMaxCount(prefab.name))
                {
                    VFXManager.ForceDespawnFirstVFX(prefab.name);
                    return null;
                }
            }

            // Spawned from the pool at the given world position with the prefab's rotation.
            AutoDespawn clone = Instantiate<AutoDespawn>(prefab, position);
            if (clone != null)
            {
                // The effect is detached from any parent, so it stays where it spawned.
                clone.SetParent(null);
                clone.SetDirection(facingRight);
                clone.RefreshGround();
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefab.name);
            }
            return clone;
        }

        public static AutoDespawn SpawnVFX(GameObject prefab, Transform parent, bool facingRight)
        {
            // The same count limit applies here. Reaching it despawns the oldest instance and
            // returns null.
            if (VFXManager.CheckUseLimitCount(prefab.name))
            {
                if (VFXManager.CheckVFXMaxCount(prefab.name))
                {
                    VFXManager.ForceDespawnFirstVFX(prefab.name);
                    return null;
                }
            }

            // The effect is spawned at the parent's world position and is then attached to it, so
            // it moves with the parent.
            AutoDespawn clone = Instantiate<AutoDespawn>(prefab, parent.position);
            if (clone != null)
            {
                clone.SetParent(parent);
                clone.SetDirection(facingRight);
                // The parent transform is passed along with the facing flag, in addition to the
                // SetDirection call above.
                clone.SetFacingRight(parent, facingRight);
                clone.RefreshGround();
            }
            else
            {
                Log.Error("Failed to spawn '{0}'.", prefab.name);
            }
            return clone;
        }
    }
}
