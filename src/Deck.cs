/*
 * Keeps an ordered list of items with duplicate-checked adds, removal from the front and in-place
 * shuffling. Add and AddRange refuse an item already present and log an error instead. Set clears
 * the list and copies the array as given, so it does not filter duplicates. Pick takes from index
 * 0, so after Shuffle it draws items in the shuffled order.
 */
using System;
using System.Collections.Generic;

namespace ObmeRix
{
    [Serializable]
    public class Deck<T>
    {
        #region Properties

        public int Count
        {
            get { return deck.Count; }
        }

        #endregion Properties


        /// <summary>
        /// The backing list is public, so code that writes to it directly skips the duplicate check
        /// in Add.
        /// </summary>
        public List<T> deck = new List<T>();

        /// <summary> 덱에 컨텐츠 여부 </summary>
        public bool Contains(T content)
        {
            return deck.Contains(content);
        }

        /// <summary> 덱에 리스트에 추가 </summary>
        public void Add(T content)
        {
            // Equality is decided by List.Contains, so for a T that overrides Equals, two equal
            // values count as a duplicate even when they are different instances.
            if (!deck.Contains(content))
            {
                deck.Add(content);
            }
            else
            {
                Log.Error("Deck::Add() failed to add content. deck already contains content. {0}", content.ToString());
            }
        }

        /// <summary> 덱에 리스트에 추가 </summary>
        public void AddRange(T[] contents)
        {
            int count = contents.Length;
            for (int i = 0; i < count; i++)
            {
                Add(contents[i]);
            }
        }

        /// <summary> 덱에 리스트에서 제거 </summary>
        public void Remove(T content)
        {
            if (deck.Contains(content))
            {
                deck.Remove(content);
            }
            else
            {
                Log.Error("Deck::Remove() failed to remove content. deck not contains content. {0}", content.ToString());
            }
        }

        public void Set(T[] contents)
        {
            if (deck.Count != 0)
            {
                deck.Clear();
            }

            int count = contents.Length;
            for (int i = 0; i < count; i++)
            {
                deck.Add(contents[i]);
            }
        }

        public void Clear()
        {
            deck.Clear();
        }

        public T Get(int index)
        {
            // An index at or past Count returns default instead of throwing; for example, Get(3)
            // on a three-item deck gives default(T).
            if (deck.Count > index)
            {
                return deck[index];
            }

            return default;
        }

        /// <summary> 첫번째 데이터 가져오고 삭제 </summary>
        public T Pick()
        {
            if (deck.Count != 0)
            {
                var content = deck[0];
                deck.RemoveAt(0);
                return content;
            }
            else
            {
                Log.Error("Deck::Pick() failed to pick. deck count is zero.");
                return default;
            }
        }

        /// <summary> 덱을 섞음 </summary>
        public void Shuffle()
        {
            // This is a Fisher–Yates shuffle working from the end. With 3 items, index 2 swaps
            // with a random index in 0..2, then index 1 swaps with one in 0..1, and index 0 is
            // left as it is.
            System.Random rand = new System.Random();
            int n = deck.Count;
            while (n > 1)
            {
                n--;
                int k = rand.Next(n + 1);
                T content = deck[k];
                deck[k] = deck[n];
                deck[n] = content;
            }
        }

        public T[] ToArray()
        {
            if (deck != null)
            {
                return deck.ToArray();
            }

            return null;
        }
    }
}
