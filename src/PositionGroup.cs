/*
 * Holds an ordered set of positions, as world and local arrays plus optional Transforms, and hands
 * them out by index, at random, in a wrapping sequence through CurrentIndex, or from a shuffled
 * deck. FindPositionAt chooses the local or world array by UseLocalPosition, and index lookups add
 * PositionOffset to the stored value. Shuffle refills positionDeck from the selected array,
 * shuffles it, rewinds CurrentIndex and redraws the Lines. PickPositions shuffles before drawing,
 * while PickPosition draws from the deck as last filled. Each line is drawn from its own transform
 * toward the following world position.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    public class PositionGroup : XBehaviour
    {
        /// <summary>
        /// Counts world positions only; a null array reads as 0.
        /// </summary>
        public int Length
        {
            get
            {
                if (WorldPositions == null)
                    return 0;

                return WorldPositions.Length;
            }
        }

        public int DeckCount
        {
            get
            {
                return this.positionDeck.Count;
            }
        }

        public bool UseReservedScale = false;
        public bool UseLocalPosition = false;
        public bool UseCircular = false;
        public bool UseShuffle = false;
        public bool UseShowLine = false;

        public Transform[] Points = null;       // 위치 배열
        /// <summary>
        /// Length, GetCurrentPoint and the line drawing all read this array, even when
        /// UseLocalPosition is set.
        /// </summary>
        public Vector3[] WorldPositions = null; // 월드 위치 배열
        public Vector3[] LocalPositions = null; // 로컬 위치 배열
        public PositionLine[] Lines;            // Line Renderer 배열
        public Directions Direction = Directions.Right;
        public Vector3 PositionOffset = Vector3.zero;

        /// <summary>
        /// 다음을 가져올 인덱스 (Circular 형태로 0부터 길이까지 순환된다)
        /// </summary>
        public int CurrentIndex = 0;

        /// <summary>
        /// Routes to the local or world lookup by UseLocalPosition; both add PositionOffset to the
        /// stored value.
        /// </summary>
        public Vector3 FindPositionAt(int index)
        {
            if (this.UseLocalPosition)
            {
                return this.FindLocalPositionAt(index);
            }
            return this.FindWorldPositionAt(index);
        }

        /// <summary>
        /// An index at or past the end returns Vector3.zero without the offset: with 3 positions,
        /// index 3 gives zero, while index 2 gives WorldPositions[2] + PositionOffset.
        /// </summary>
        public Vector3 FindWorldPositionAt(int index)
        {
            if (WorldPositions.Length > index)
            {
                return WorldPositions[index] + this.PositionOffset;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes the upper bound, so the index stays
        /// within 0..Length-1.
        /// </summary>
        public Vector3 FindRandomWorldPosition()
        {
            if (WorldPositions.Length == 0)
            {
                return Vector3.zero;
            }

            int index = UnityEngine.Random.Range(0, WorldPositions.Length);
            return FindWorldPositionAt(index);
        }

        /// <summary>
        /// Returns the final entry plus offset, or zero for an empty array.
        /// </summary>
        public Vector3 FindLastWorldPoint()
        {
            if (WorldPositions.Length != 0)
            {
                return FindWorldPositionAt(WorldPositions.Length - 1);
            }
            return Vector3.zero;
        }

        public Vector3 FindLocalPositionAt(int index)
        {
            if (LocalPositions.Length > index)
            {
                return LocalPositions[index] + this.PositionOffset;
            }
            return Vector3.zero;
        }

        public Vector3 FindRandomLocalPosition()
        {
            if (LocalPositions.Length == 0)
            {
                return Vector3.zero;
            }

            int index = UnityEngine.Random.Range(0, LocalPositions.Length);
            return FindLocalPositionAt(index);
        }

        public Vector3 FindLastLocalPoint()
        {
            if (LocalPositions.Length != 0)
            {
                return FindLocalPositionAt(LocalPositions.Length - 1);
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Returns the point at CurrentIndex and advances it, wrapping to 0 after the last entry:
        /// with 3 world positions and CurrentIndex 2, it returns point 2, and the index becomes 3
        /// and is reset to 0. The bound is the world array's length even when local positions are
        /// read. If CurrentIndex is already out of range, it returns zero and the index stays put.
        /// </summary>
        public Vector3 GetCurrentPoint()
        {
            if (WorldPositions.Length > CurrentIndex)
            {
                Vector3 result = this.FindPositionAt(CurrentIndex++);
                if (WorldPositions.Length <= CurrentIndex)
                {
                    // 지정된 하위 포인트를 순환한다
                    CurrentIndex = 0;
                }
                return result;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Reads the Points entry at CurrentIndex, so after GetCurrentPoint has advanced the index,
        /// this is the scale of the following point. Without UseReservedScale, or with an
        /// out-of-range index, it is Vector3.one.
        /// </summary>
        public Vector3 GetCurrentScale()
        {
            if ((UseReservedScale == true) &&
                (Points.Length > CurrentIndex))
            {
                return Points[CurrentIndex].localScale;
            }
            return Vector3.one;
        }

        /// <summary>
        /// 현재 사용할 인덱스를 가장 처음부터 다시 시작하도록 설정
        /// </summary>
        public void ResetCurrentIndex()
        {
            CurrentIndex = 0;
        }

        /// <summary>
        /// Picks a random Transform, or null when Points is null or empty.
        /// </summary>
        public Transform PickPoint()
        {
            if (this.Points != null &&
                this.Points.Length != 0)
            {
                int index = UnityEngine.Random.Range(0, Points.Length);
                return Points[index];
            }
            return null;
        }

        /// <summary>
        /// Draws from positionDeck as last filled by Shuffle. Without UseShuffle it logs an error
        /// with the hierarchy path and returns the zero vector.
        /// </summary>
        public Vector3 PickPosition()
        {
            if (this.UseShuffle == true)
            {
                return this.positionDeck.Pick() + this.PositionOffset;
            }

            Log.Error("UseShuffle 설정이 되지않은 Position Group에서 무작위 설정을 사용합니다. {0}", this.GetHierarchyPath());
            return default(Vector3);
        }

        /// <summary>
        /// Calls Shuffle first, which refills and shuffles the deck only when UseShuffle is set. It
        /// then draws pickedCount entries, each with PositionOffset added.
        /// </summary>
        public Vector3[] PickPositions(int pickedCount)
        {
            Shuffle();

            Vector3[] results = new Vector3[pickedCount];

            for (int i = 0; i < pickedCount; i++)
            {
                results[i] = this.positionDeck.Pick() + this.PositionOffset;
            }
            return results;
        }

        /// <summary>
        /// Does nothing unless UseShuffle is set. Otherwise the deck is loaded from the array that
        /// FindPositionAt would use, shuffled, CurrentIndex is rewound and the lines are redrawn.
        /// </summary>
        public void Shuffle()
        {
            if (this.UseShuffle == true)
            {
                if (this.UseLocalPosition == true)
                {
                    this.positionDeck.Set(LocalPositions);
                }
                else
                {
                    this.positionDeck.Set(WorldPositions);
                }
                this.positionDeck.Shuffle();
                this.ResetCurrentIndex();
                this.UpdateLines();
            }
        }

        /// <summary>
        /// Filled only by Shuffle; PickPosition and PickPositions draw from it.
        /// </summary>
        public Deck<Vector3> positionDeck = new Deck<Vector3>();

        /// <summary>
        /// 라인을 갱신한다
        /// </summary>
        public void UpdateLines()
        {
            if ((Lines == null) ||
               (Lines.Length == 0))
                return;

            for (int i = 0; i < Lines.Length; i++)
            {
                if (i == Lines.Length - 1)
                {
                    Lines[i].SetEnabledLineRenderer(false);
                    return;
                }

                Lines[i].SetEnabledLineRenderer(true);
                Lines[i].SetLinePositions(WorldPositions[i + 1]);
            }
        }

        /// <summary>
        /// 이동할 각각의 위치를 표시한다
        /// </summary>
        public void ShowLines()
        {
            // Unlike UpdateLines, this enables every line including the last.
            if ((this.Lines == null) ||
                (this.Lines.Length == 0))
                return;

            for (int i = 0; i < this.Lines.Length; i++)
            {
                this.Lines[i].SetEnabledLineRenderer(true);
            }
        }

        /// <summary>
        /// 이동할 각각의 위치를 숨긴다
        /// </summary>
        public void HideLines()
        {
            // Disables each line; a null or empty Lines array is ignored.
            if ((Lines == null) ||
                (Lines.Length == 0))
                return;

            for (int i = 0; i < Lines.Length; i++)
            {
                Lines[i].SetEnabledLineRenderer(false);
            }
        }
    }
}
