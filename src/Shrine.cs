/*
 * Heals allies inside a circular trigger every IntervalTime seconds while the object is active.
 * Healing starts through StartHealNearbyAllies, which runs on the player-spawned event when
 * AutoHealOnStart is set. After an optional DelayTime it adds up to TargetCount allies already in
 * range, turns on the trigger, then heals NearbyAllies each interval. Trigger enter and exit keep
 * NearbyAllies in step with who is in range, optional line renderers link the shrine to allies
 * picked by AddAllies, and the death of Owner clears every ally and line.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Audio;

namespace ObmeRix
{
    /// <summary>
    /// 
    /// 근처 아군의 체력을 주기적으로 회복합니다.
    /// 
    /// 사원 [Shrine]
    /// 
    /// </summary>
    public class Shrine : XBehaviour
    {
        /// <summary>
        /// Only characters whose Type is in this list are picked up, by trigger or by area search.
        /// </summary>
        public List<CharacterTypes> AllyCharacterTypes = new();

        public Character Owner = null;
        /// <summary>
        /// These are the heal targets; entries are unique because every add path checks Contains
        /// first.
        /// </summary>
        public List<Character> NearbyAllies = new();    // 근처에 있는 아군들
        /// <summary>
        /// A scratch list, filled during a heal pass and emptied at its end.
        /// </summary>
        public List<Character> OutAllies = new();       // 체력 회복으로 인해 범위에서 벗어나는 인원들

        public CircleCollider2D CircleCollider2D = null;

        public bool AutoHealOnStart = false;
        public bool UseLineRenderer = false;
        public GameObject LineRendererPrefab = null;
        public bool IsWithoutHealFX = false;

        public int TargetCount;
        public float DelayTime;
        public float IntervalTime;
        public int HealValue;
        public bool IsOutOnFullHealth;

        public string StartSFX;
        public string ProcessSFX;
        private AudioObject m_processAudioObject = null;

        Dictionary<Character, PairLineRenderer> LinesAllies = new();
        private Coroutine m_healingCoroutine = null;

        protected override void OnStart()
        {
            base.OnStart();

            // The trigger starts off unless AutoHealOnStart is set; otherwise
            // ProcessHealNearbyAllies turns it on after the first area search.
            if (AutoHealOnStart)
            {
                SetTriggerEnabled(true);
            }
            else
            {
                SetTriggerEnabled(false);
            }
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            if (AutoHealOnStart)
            {
                GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, StartHealNearbyAllies);
            }
            GlobalEvent<MonsterCharacter>.Register(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (AutoHealOnStart)
            {
                GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, StartHealNearbyAllies);
            }
            GlobalEvent<MonsterCharacter>.Unregister(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Characters named Whiplanter are never tracked, and the Type and Contains checks keep
            // non-allies and duplicates out. Allies added by trigger are not limited by
            // TargetCount.
            Character other = CharacterManager.Instance.Find(collision);
            if (other == null)
            {
                return;
            }

            if (other.Name == CharacterNames.Whiplanter)
            {
                return;
            }

            if (AllyCharacterTypes.Contains(other.Type) == false)
            {
                return;
            }

            if (ContainsAlly(other))
            {
                return;
            }

            AddAlly(other);
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            Character other = CharacterManager.Instance.Find(collision);
            if (other == null)
            {
                return;
            }

            if (other.Name == CharacterNames.Whiplanter)
            {
                return;
            }

            // Exit removes the character whatever its type; removing a character that is not
            // tracked is a no-op.
            RemoveLine(other);
            RemoveAlly(other);
        }

        bool ContainsAlly(Character character)
        {
            if (NearbyAllies == null)
            {
                return false;
            }

            return NearbyAllies.Contains(character);
        }

        public void AddAllies()
        {
            Character[] allies = CharacterManager.Instance.FindInArea(position, CircleCollider2D.radius,
                AllyCharacterTypes);

            int newCharacterCount = 0;
            for (int i = 0; i < allies.Length; i++)
            {
                Character ally = allies[i];
                if (ally == null)
                {
                    continue;
                }

                if (ally.Name == CharacterNames.Whiplanter)
                {
                    continue;
                }

                if (ContainsAlly(ally))
                {
                    continue;
                }

                // TargetCount limits only the allies added by this call; those already tracked are
                // skipped and not counted. With TargetCount 2 and four new allies in range, the
                // first two are added and the rest skipped.
                if (TargetCount <= newCharacterCount)
                {
                    continue;
                }

                AddAlly(ally);
                ShowLineRenderer(ally);

                newCharacterCount++;
            }
        }

        void AddAlly(Character character)
        {
            if (NearbyAllies == null)
            {
                return;
            }

            if (NearbyAllies.Contains(character))
            {
                return;
            }

            NearbyAllies.Add(character);
        }

        void RemoveAlly(Character character)
        {
            if (NearbyAllies == null)
            {
                return;
            }

            if (NearbyAllies.Contains(character) == false)
            {
                return;
            }

            NearbyAllies.Remove(character);
        }

        public void ClearAllies()
        {
            if (NearbyAllies != null)
            {
                NearbyAllies.Clear();
            }
        }

        void AddLine(Character character, PairLineRenderer lineRenderer)
        {
            if (LinesAllies == null)
            {
                return;
            }

            if (LinesAllies.ContainsKey(character))
            {
                return;
            }

            LinesAllies.Add(character, lineRenderer);
        }

        void RemoveLine(Character character)
        {
            if (LinesAllies == null)
            {
                return;
            }

            if (LinesAllies.ContainsKey(character))
            {
                LinesAllies[character].Despawn();
                LinesAllies.Remove(character);
            }
        }

        public void ClearLines()
        {
            if (LinesAllies != null)
            {
                // Lines are despawned by walking NearbyAllies, so calling this after ClearAllies
                // would only drop the dictionary entries without despawning them;
                // OnMonsterCharacterDied clears lines first.
                for (int i = 0; i < NearbyAllies.Count; i++)
                {
                    var ally = NearbyAllies[i];
                    RemoveLine(ally);
                }

                LinesAllies.Clear();
            }
        }

        void ShowLineRenderer(Character character)
        {
            if (UseLineRenderer)
            {
                var lineRenderer = SpawnLineRenderer();
                if (lineRenderer != null)
                {
                    // The line runs from the shrine's transform to the ally's, and is recorded so
                    // RemoveLine can despawn it when the ally leaves.
                    lineRenderer.SetPoints(transform, character.transform);
                    AddLine(character, lineRenderer);
                }
            }
        }

        private PairLineRenderer SpawnLineRenderer()
        {
            if (LineRendererPrefab != null)
            {
                // Returns null when no prefab is set, which ShowLineRenderer treats as no line.
                return ResourceManager.Instantiate<PairLineRenderer>(LineRendererPrefab, transform, true);
            }

            return null;
        }

        public void SetTriggerEnabled(bool enabled)
        {
            if (CircleCollider2D != null)
            {
                CircleCollider2D.enabled = enabled;
            }
        }

        public void StartHealNearbyAllies()
        {
            // The stored coroutine prevents a second healing loop from starting while one is
            // running.
            if (m_healingCoroutine == null)
            {
                SpawnStartSFX();
                SpawnProcessSFX();

                m_healingCoroutine = StartCoroutine(ProcessHealNearbyAllies());
            }
        }

        public void StopHealNearbyAllies()
        {
            if (m_healingCoroutine != null)
            {
                StopCoroutine(m_healingCoroutine);
                m_healingCoroutine = null;
            }

            DespawnProcessSFX();
        }

        IEnumerator ProcessHealNearbyAllies()
        {
            // A zero DelayTime skips the wait, so allies are gathered in the same frame.
            if (Mathf.Approximately(0.0f, DelayTime) == false)
            {
                yield return new WaitForSeconds(DelayTime);
            }

            AddAllies();
            // The trigger is enabled only after the area search, so from then on trigger entries
            // add further allies.
            SetTriggerEnabled(true);

            // One wait object is created and reused for every interval.
            WaitForSeconds wait = new(IntervalTime);

            // Activity is checked before each heal. On exit the coroutine slot is cleared, so
            // StartHealNearbyAllies can start a new loop.
            while (ActiveInHierarchy)
            {
                DoHealNearbyAllies();
                yield return wait;
            }

            DespawnProcessSFX();
            m_healingCoroutine = null;
        }

        void DoHealNearbyAllies()
        {
            if (NearbyAllies != null)
            {
                for (int i = 0; i < NearbyAllies.Count; i++)
                {
                    // Allies that are not spawned, are dead or are despawned stay in the list but
                    // are skipped.
                    if (NearbyAllies[i].IsSpawned && !NearbyAllies[i].IsDied && !NearbyAllies[i].IsDespawned)
                    {
                        if (IsWithoutHealFX)
                        {
                            // IsWithoutHealFX chooses the heal call without the visual effect;
                            // both add HealValue per interval, so 5 every 0.5 seconds gives 10 per
                            // second.
                            NearbyAllies[i].MyVital.HealWithoutFX(HealValue);
                        }
                        else
                        {
                            NearbyAllies[i].MyVital.HealHealth(HealValue);
                        }

                        // With IsOutOnFullHealth set, an ally healed to full is removed after the
                        // loop, so the list is not changed while it is being indexed.
                        if (IsOutOnFullHealth && NearbyAllies[i].MyVital.health.CheckCurrentValueIsMax())
                        {
                            OutAllies.Add(NearbyAllies[i]);
                        }
                    }
                }

                if (IsOutOnFullHealth)
                {
                    for (int i = 0; i < OutAllies.Count; i++)
                    {
                        if (NearbyAllies.Contains(OutAllies[i]))
                        {
                            NearbyAllies.Remove(OutAllies[i]);
                        }
                    }

                    OutAllies.Clear();
                }
            }
        }

        void OnMonsterCharacterDied(MonsterCharacter monster)
        {
            // When a different monster dies it is dropped as on exit; the death of Owner, matched
            // by SID, clears every line and ally.
            if (Owner.SID != monster.SID)
            {
                RemoveLine(monster);
                RemoveAlly(monster);
                return;
            }

            ClearLines();
            ClearAllies();
        }

        protected void SpawnStartSFX()
        {
            AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(StartSFX));
        }

        protected void SpawnProcessSFX()
        {
            AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(ProcessSFX));
        }

        protected void DespawnProcessSFX()
        {
            if (m_processAudioObject != null)
            {
                AudioManager.StopSFX(m_processAudioObject);
                m_processAudioObject = null;
            }
        }
    }
}
