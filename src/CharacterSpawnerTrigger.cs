/*
 * On Operate, walks the child CharacterSpawnerInRoom components in a freshly shuffled order and
 * starts spawning on up to SpawnCount of those whose TrySpawn succeeds. The child list is gathered
 * once in OnInit; the deck of their indices is built on the first Operate and reshuffled on every
 * Operate.
 */
using UnityEngine;

namespace ObmeRix
{
    public class CharacterSpawnerTrigger : MapObject
    {
        /// <summary>
        /// A SpawnCount of 0 or less still allows one spawn, because the first success decrements
        /// count to zero or below and returns.
        /// </summary>
        public int SpawnCount = 1;

        CharacterSpawnerInRoom[] spawners = null;
        Deck<int> deck = null;

        protected override void OnInit()
        {
            base.OnInit();
            spawners = GetComponentsInChildren<CharacterSpawnerInRoom>();
        }

        public override void Operate()
        {
            base.Operate();

            CreateDeck();
            ShuffleDeck();

            int count = SpawnCount;
            for (int i = 0; i < spawners.Length; i++)
            {
                int index = deck.Get(i);

                // 소환
                if (spawners.Length > index)
                {
                    if (spawners[index].TrySpawn())
                    {
                        spawners[index].StartSpawn();

                        // Each successful spawn uses up one of this call's count.
                        if (--count <= 0)
                            return;
                    }
                }
            }
        }

        private void CreateDeck()
        {
            if (deck == null)
            {
                deck = new Deck<int>();
                for (int i = 0; i < spawners.Length; i++)
                {
                    deck.Add(i);
                }
            }
        }

        private void ShuffleDeck()
        {
            if (deck != null)
            {
                deck.Shuffle();
            }
        }
    }
}
