/*
 * Reorders lists in place through extension methods. Audio asset data and GameObjects are ordered
 * by name, Vital and Character lists by straight-line distance to a given point, and Character or
 * Vital lists by distance from ground, by type, or by health plus barrier. Each public method
 * first skips null or too-short lists, then calls List.Sort with either one of the comparer
 * classes declared below or a private static comparison method. Every order is ascending, smallest
 * first. The only state held is the origin point that the distance comparers capture when
 * constructed.
 */
using System;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public static class SortEx
    {
        /// <summary>
        /// AudioAssetData의 ClipName을 기준으로 정렬합니다
        /// </summary>
        public static void SortAudioAssetData(this List<AudioAssetData> list)
        {
            // Null and empty lists are returned untouched; otherwise entries are reordered in
            // place by ClipName using the culture-sensitive ordering of string.CompareTo.
            if (list != null && 0 < list.Count)
            {
                AudioAssetDataAlphabetComparer comparer = new AudioAssetDataAlphabetComparer();
                list.Sort(comparer);
            }
        }

        /// <summary>
        /// Orders GameObjects in place by their name, ascending, with the same null and empty guard
        /// as the audio sort.
        /// </summary>
        public static void SortGameObject(this List<GameObject> list)
        {
            if (list != null && 0 < list.Count)
            {
                GameObjectAlphabetComparer comparer = new GameObjectAlphabetComparer();
                list.Sort(comparer);
            }
        }

        /// <summary>
        /// Orders Vitals nearest-first from origin; origin is handed to the comparer once, so every
        /// pairwise comparison measures against the same point.
        /// </summary>
        public static void SortByDistance(this List<Vital> list, Vector3 origin)
        {
            if (list != null && 0 < list.Count)
            {
                VitalDistanceComparer comparer = new VitalDistanceComparer(origin);
                list.Sort(comparer);
            }
        }

        public static void SortByDistance(this List<Character> list, Vector3 origin)
        {
            // Unlike the Vital overload, this guard also skips single-element lists, which are
            // already in order.
            if (list != null && 1 < list.Count)
            {
                CharacterDistanceComparer comparer = new CharacterDistanceComparer(origin);
                list.Sort(comparer);
            }
        }

        #region 몬스터 소팅

        /// <summary> 땅으로부터의 거리가 가까운 몬스터부터 정렬 </summary>
        public static void SortMonsterByDistanceFromGround(this List<Character> list)
        {
            if (list != null && 1 < list.Count)
            {
                // List.Sort is not stable, so monsters with equal DistanceFromGround may change
                // relative order between calls.
                list.Sort(ComparisonDistanceFromGround);
            }
        }

        private static int ComparisonDistanceFromGround(Character a, Character b)
        {
            // A smaller DistanceFromGround sorts first: 0.5 comes before 2, giving ground-nearest
            // monsters at the front.
            return a.DistanceFromGround.CompareTo(b.DistanceFromGround);
        }

        /// <summary> 캐릭터 종류에 따라 정렬 </summary>
        public static void SortMonsterByCharacterType(this List<Vital> list)
        {
            if (list != null && 0 < list.Count)
            {
                // Resolves to the Vital overload of ComparisonCharacterType, which reads the type
                // through each Vital's Owner.
                list.Sort(ComparisonCharacterType);
            }
        }

        /// <summary> 캐릭터 종류에 따라 정렬 </summary>
        public static void SortMonsterByCharacterType(this List<Character> list)
        {
            if (list != null && 0 < list.Count)
            {
                list.Sort(ComparisonCharacterType);
            }
        }

        /// <summary>
        /// Orders by the integer BitConvert.Enum32ToInt returns for each owner's Type, smallest
        /// first; if either Vital or its Owner is null the pair is reported as equal instead of
        /// being read.
        /// </summary>
        private static int ComparisonCharacterType(Vital a, Vital b)
        {
            if (a != null && a.Owner != null &&
                b != null && b.Owner != null)
            {
                int aType = BitConvert.Enum32ToInt(a.Owner.Type);
                int bType = BitConvert.Enum32ToInt(b.Owner.Type);

                // Returns exactly 1 or -1 rather than a difference: type values 3 against 1 give
                // 1, 1 against 3 give -1, and equal values fall through to 0.
                if (aType > bType)
                {
                    return 1;
                }
                if (aType < bType)
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Same ordering as the Vital overload, but Type is read directly from each Character, so
        /// only a null Character yields 0.
        /// </summary>
        private static int ComparisonCharacterType(Character a, Character b)
        {
            if (a != null && b != null)
            {
                int aType = BitConvert.Enum32ToInt(a.Type);
                int bType = BitConvert.Enum32ToInt(b.Type);

                if (aType > bType)
                {
                    return 1;
                }
                if (aType < bType)
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary> 캐릭터 남은 체력에 따라 정렬 </summary>
        public static void SortMonsterByRemainingHealth(this List<Character> list)
        {
            if (list != null && 0 < list.Count)
            {
                list.Sort(ComparisonRemainingHealth);
            }
        }

        private static int ComparisonRemainingHealth(Character a, Character b)
        {
            if (a != null && b != null)
            {
                // Remaining value is health plus barrier: health 30 with barrier 20 (50) sorts
                // before health 60 with no barrier (60), putting the most worn-down monster first.
                int aRemainingValue = a.MyVital.CurrentHealth + a.MyVital.CurrentBarrier;
                int bRemainingValue = b.MyVital.CurrentHealth + b.MyVital.CurrentBarrier;

                if (aRemainingValue > bRemainingValue)
                {
                    return 1;
                }
                else if (aRemainingValue < bRemainingValue)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary> 캐릭터 남은 체력에 따라 정렬 </summary>
        public static void SortMonsterByRemainingHealth(this List<Vital> list)
        {
            if (list != null && 0 < list.Count)
            {
                list.Sort(ComparisonRemainingHealth);
            }
        }

        private static int ComparisonRemainingHealth(Vital a, Vital b)
        {
            if (a != null && b != null)
            {
                // Same lowest-first rule as the Character version, read from the Vital itself
                // instead of through MyVital.
                int aRemainingValue = a.CurrentHealth + a.CurrentBarrier;
                int bRemainingValue = b.CurrentHealth + b.CurrentBarrier;

                if (aRemainingValue > bRemainingValue)
                {
                    return 1;
                }
                else if (aRemainingValue < bRemainingValue)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            return 0;
        }

        #endregion // 몬스터 소팅
    }

    public class GameObjectAlphabetComparer : IComparer<GameObject>
    {
        public int Compare(GameObject a, GameObject b)
        {
            // A null GameObject on either side is treated as equal to the other rather than
            // ordered.
            if (a != null && b != null)
            {
                string aName = a.name;
                string bName = b.name;
                return aName.CompareTo(bName);
            }

            return 0;
        }
    }

    public class CharacterDistanceComparer : IComparer<Character>
    {
        /// <summary>
        /// Point fixed at construction; each Compare measures both characters' Vector3.Distance to
        /// it and orders nearest first.
        /// </summary>
        private Vector3 targetPosition;

        public CharacterDistanceComparer(Vector3 targetPosition)
        {
            this.targetPosition = targetPosition;
        }

        public int Compare(Character a, Character b)
        {
            float aDist = Vector3.Distance(a.position, this.targetPosition);
            float bDist = Vector3.Distance(b.position, this.targetPosition);
            return aDist.CompareTo(bDist);
        }
    }

    public class VitalDistanceComparer : IComparer<Vital>
    {
        private Vector3 targetPosition;

        public VitalDistanceComparer(Vector3 targetPosition)
        {
            this.targetPosition = targetPosition;
        }

        public int Compare(Vital a, Vital b)
        {
            // Both distances are recomputed on every comparison, so a Sort call evaluates each
            // element's distance many times.
            float aDist = Vector3.Distance(a.position, this.targetPosition);
            float bDist = Vector3.Distance(b.position, this.targetPosition);
            return aDist.CompareTo(bDist);
        }
    }

    public class AudioAssetDataAlphabetComparer : IComparer<AudioAssetData>
    {
        public int Compare(AudioAssetData a, AudioAssetData b)
        {
            // A null entry on either side compares as equal; otherwise ClipName strings are
            // compared with string.CompareTo.
            if (a != null && b != null)
            {
                string aName = a.ClipName;
                string bName = b.ClipName;
                return aName.CompareTo(bName);
            }

            return 0;
        }
    }
}
