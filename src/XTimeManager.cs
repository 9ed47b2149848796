/*
 * Controls Time.timeScale for slow motion and pause. A slowdown type is looked up in the Slowdowns
 * table, which supplies its factor, length and priority. TrySlowMotion decides whether a request
 * may replace the current state, and DoSlowMotion applies it and schedules its end. Pause and
 * Resume force the scale to 0 or 1 and lock or unlock character input.
 */
using DG.Tweening;
using UnityEngine;


namespace ObmeRix
{
    [System.Serializable]
    public class XSlowdown
    {
        public SlowDownTypes Type;
        public float SlowdownFactor = 0.05f;
        public float SlowdownLength = 0.5f;
        public int Priority;
    }

    public class XTimeManager : XBehaviour
    {
        private bool isPause;
        /// <summary>
        /// This is set in OnInit, so it refers to the XTimeManager initialized last.
        /// </summary>
        public static XTimeManager Instance;

        private const float DEFAULT_FIXED_DELTA_TIME = 0.02f;

        public bool IsSlowDown
        {
            get
            {
                // True for any scale other than 1, including 0 while paused.
                return !Mathf.Approximately(Time.timeScale, 1f);
            }
        }

        public XSlowdown[] Slowdowns;
        private int currentIndex;
        private int slowdownId;

        protected override void OnInit()
        {
            base.OnInit();
            Instance = this;
        }

        public bool TrySlowMotion(SlowDownTypes slowDownType)
        {
            if (slowDownType == SlowDownTypes.None)
            {
                return false;
            }

            if (isPause)
            {
                return false;
            }

            // With no slowdown active, any type other than None passes; only an active slowdown
            // requires CheckPriority.
            if (IsSlowDown && CheckPriority(slowDownType) == false)
            {
                return false;
            }

            return true;
        }

        public void DoSlowMotion(SlowDownTypes slowDownType)
        {
            for (int i = 0; i < Slowdowns.Length; i++)
            {
                if (Slowdowns[i].Type == slowDownType)
                {
                    currentIndex = i;
                    SetTimeScale(Slowdowns[i].SlowdownFactor);
                    // Each slowdown gets a new id. Its timer stops slow motion only if no later
                    // slowdown has started and the game is not paused, so an earlier timer cannot
                    // cut a newer slowdown short.
                    int id = ++slowdownId;
                    CoroutineNextRealTimer(Slowdowns[i].SlowdownLength, () =>
                    {
                        if (id == slowdownId && !isPause)
                        {
                            StopSlowMotion();
                        }
                    });
                }
            }
        }

        public void StopSlowMotion()
        {
            SetTimeScale(1);
        }

        public void Pause()
        {
            isPause = true;
            GameOption.LockCharacterInput();
            SetTimeScale(0);
        }

        public void Resume()
        {
            isPause = false;
            GameOption.UnlockCharacterInput();
            SetTimeScale(1);
        }

        private bool CheckPriority(SlowDownTypes slowDownType)
        {
            // If a type appears several times in Slowdowns, the last entry wins.
            int slowDownTypeIndex = -1;
            for (int i = 0; i < Slowdowns.Length; i++)
            {
                if (Slowdowns[i].Type == slowDownType)
                {
                    slowDownTypeIndex = i;
                }
            }

            // 슬로우 우선순위 중에 없는 게임 타입이라면
            if (slowDownTypeIndex < 0)
            {
                return false;
            }

            // 같은 슬로우 인덱스를 사용하고 있다면
            if (currentIndex == slowDownTypeIndex)
            {
                return false;
            }

            // 현재 슬로우 타입의 우선순위가 Null이 아니면서 현재 우선순위가 슬로우 할 우선순위보다 높으면
            if (currentIndex >= 0 && Slowdowns[currentIndex].Priority >= Slowdowns[slowDownTypeIndex].Priority)
            {
                return false;
            }

            return true;
        }

        public static void SetTimeScale(float changedTimeScale)
        {
            Time.timeScale = changedTimeScale;
            // The fixed timestep follows the scale: a factor of 0.05 gives 0.001 s, and a pause
            // gives 0.
            Time.fixedDeltaTime = Time.timeScale * DEFAULT_FIXED_DELTA_TIME;
        }
    }
}
