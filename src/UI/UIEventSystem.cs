/*
 * Turns a CommandInfo into UI navigation events. Left/right and up/down raise bool callbacks, and
 * submit, interaction, or a jump without vertical input raise the submit callback. Each callback
 * that is raised starts a cooldown, and while the cooldown or the lock is set, every command is
 * ignored. Unlock clears the lock but still starts a cooldown.
 */
using UnityEngine;
using UnityEngine.Events;


namespace ObmeRix.UI
{
    [System.Serializable]
    public class HorizontalAxisCallback : UnityEvent<bool>
    {
    }

    [System.Serializable]
    public class VerticalAxisCallback : UnityEvent<bool>
    {
    }

    [System.Serializable]
    public class SubmitCallback : UnityEvent
    {
    }

    // UI 조작 용 이벤트 시스템
    public class UIEventSystem : XBehaviour
    {
        public HorizontalAxisCallback CallbackHorizontalAxis;

        public VerticalAxisCallback CallbackVerticalAxis;

        public SubmitCallback CallbackSubmit;

        public bool IsLocked;

        public bool IsCooldown;

        // 커맨드 추가
        public void AddCurrentCommandInfo(CommandInfo command)
        {
            if (IsCooldown)
            {
                return;
            }
            if (IsLocked)
            {
                return;
            }

            // 입력 X축
            if (command.directionalX < 0f)
            {
                // Negative X reports false and positive X reports true; the cooldown is started
                // before the callback runs.
                if (CallbackHorizontalAxis != null)
                {
                    StartCoroutine(ProcessCooldownTime());
                    CallbackHorizontalAxis.Invoke(false);
                }
            }
            else if (command.directionalX > 0f)
            {
                if (CallbackHorizontalAxis != null)
                {
                    StartCoroutine(ProcessCooldownTime());
                    CallbackHorizontalAxis.Invoke(true);
                }
            }

            //  입력 Y축
            if (command.directionalY < 0f)
            {
                // The vertical mapping is inverted relative to the axis sign: negative Y reports
                // true and positive Y reports false.
                if (CallbackVerticalAxis != null)
                {
                    StartCoroutine(ProcessCooldownTime());
                    CallbackVerticalAxis.Invoke(true);
                }
            }
            else if (command.directionalY > 0f)
            {
                if (CallbackVerticalAxis != null)
                {
                    StartCoroutine(ProcessCooldownTime());
                    CallbackVerticalAxis.Invoke(false);
                }
            }

            // One command can fire the horizontal, vertical and submit callbacks together, because
            // the cooldown is only checked on entry.
            if (command.submit ||
                command.interaction ||
                (command.jumpDown && command.directionalY == 0f))
            {
                if (CallbackSubmit != null)
                {
                    StartCoroutine(ProcessCooldownTime());
                    CallbackSubmit.Invoke();
                }
            }
        }

        // 잠금 해제
        public void Unlock()
        {
            IsLocked = false;
            StartCoroutine(ProcessCooldownTime());
        }

        // 입력 쿨타임 처리
        private System.Collections.IEnumerator ProcessCooldownTime()
        {
            IsCooldown = true;

            // WaitForSeconds follows Time.timeScale, so during a slowdown the 0.02 s default lasts
            // longer in real time.
            yield return new WaitForSeconds(CooldownTime);

            IsCooldown = false;
        }

        public float CooldownTime = 0.02f;
    }
}
