/*
 * Holds one snapshot of UI input: two axes, selection, confirm, drag, pause, help and page flags,
 * plus the upgradeTime and upgradeRate values. It mirrors CommandInfo: isChanged and
 * isChangedDirectional test for activity, Equals compares two snapshots, Get answers per-command
 * queries, and Clone copies. Reset clears the axes and flags but keeps upgradeTime and
 * upgradeRate, which only ResetHold zeroes, so a value measured over several frames outlives the
 * per-frame clear.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class UICommandInfo
    {
        /// <summary>
        /// Get only matches exact ±1 values on these axes.
        /// </summary>
        public float directionalX = 0.0f;       // x방향 
        public float directionalY = 0.0f;       // y방향 

        /// <summary>
        /// This flag is separate from submit, and Get maps CommandNames.Select to it.
        /// </summary>
        public bool select = false;            // 선택하기

        public bool submit = false;            // 확인, 컨펌
        public bool drag = false;              // 드래그
        public bool dragUp = false;            // 드래그 끝
        public bool cancel = false;            // 취소, 메뉴 닫기
        public bool pause = false;              // 일시 정지
        public bool information = false;        // 도움말

        public bool prevPage = false;           // 이전 페이지
        public bool nextPage = false;           // 다음 페이지

        /// <summary>
        /// Within this class only ResetHold and Clone write upgradeTime and upgradeRate, so they
        /// are set from outside.
        /// </summary>
        public float upgradeTime = 0.0f;
        public float upgradeRate = 0.0f;

        /// <summary>
        /// Returns true when an axis, upgradeTime or upgradeRate differs from zero, or when any
        /// flag is set. Example: a snapshot with only upgradeRate at 0.5 counts as changed even
        /// with no button held.
        /// </summary>
        public bool isChanged
        {
            get
            {
                if (!Mathf.Approximately(directionalX, 0.0f))
                {
                    return true;
                }

                if (!Mathf.Approximately(directionalY, 0.0f))
                {
                    return true;
                }

                if (!Mathf.Approximately(upgradeTime, 0.0f))
                {
                    return true;
                }
                if (!Mathf.Approximately(upgradeRate, 0.0f))
                {
                    return true;
                }

                if (select)
                {
                    return true;
                }

                if (submit)
                {
                    return true;
                }
                if (drag)
                {
                    return true;
                }
                if (dragUp)
                {
                    return true;
                }
                if (cancel)
                {
                    return true;
                }
                if (pause)
                {
                    return true;
                }
                if (information)
                {
                    return true;
                }

                if (prevPage)
                {
                    return true;
                }
                if (nextPage)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Only the two axes count, so pressing submit alone gives false.
        /// </summary>
        public bool isChangedDirectional
        {
            get
            {
                if (!Mathf.Approximately(directionalX, 0.0f))
                {
                    return true;
                }

                if (!Mathf.Approximately(directionalY, 0.0f))
                {
                    return true;
                }

                return false;
            }
        }

        // ------------------------------------------------------------------------------------
        // Method

        /// <summary>
        /// 조건 방향 r 같은가?
        /// </summary>
        public bool Equals(UICommandInfo newCommand)
        {
            // Stops at the first difference, with floats compared by Mathf.Approximately.
            // newCommand must not be null, because its fields are read without a check.
            if (!Mathf.Approximately(directionalX, newCommand.directionalX))
            {
                return false;
            }

            if (!Mathf.Approximately(directionalY, newCommand.directionalY))
            {
                return false;
            }

            if (!Mathf.Approximately(upgradeTime, newCommand.upgradeTime))
            {
                return false;
            }
            if (!Mathf.Approximately(upgradeRate, newCommand.upgradeRate))
            {
                return false;
            }
            if (select != newCommand.select)
            {
                return false;
            }

            if (submit != newCommand.submit)
            {
                return false;
            }
            if (drag != newCommand.drag)
            {
                return false;
            }
            if (dragUp != newCommand.dragUp)
            {
                return false;
            }
            if (cancel != newCommand.cancel)
            {
                return false;
            }
            if (pause != newCommand.pause)
            {
                return false;
            }
            if (information != newCommand.information)
            {
                return false;
            }
            if (prevPage != newCommand.prevPage)
            {
                return false;
            }
            if (nextPage != newCommand.nextPage)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Submit and Submit2 read the same flag, so the two names cannot be told apart here. drag
        /// and dragUp have no name in this switch, and unlisted names give false. Example:
        /// directionalY at -1 makes UIDirectionDown true, while -0.6 makes it false.
        /// </summary>
        public bool Get(CommandNames commandName)
        {
            switch (commandName)
            {
                case CommandNames.UIDirectionLeft:
                    return Mathf.Approximately(directionalX, -1.0f);

                case CommandNames.UIDirectionRight:
                    return Mathf.Approximately(directionalX, 1.0f);

                case CommandNames.UIDirectionUp:
                    return Mathf.Approximately(directionalY, 1.0f);

                case CommandNames.UIDirectionDown:
                    return Mathf.Approximately(directionalY, -1.0f);

                case CommandNames.Select:
                    return select;

                case CommandNames.Submit:
                case CommandNames.Submit2:
                    return submit;

                case CommandNames.Cancel:
                    return cancel;

                case CommandNames.Pause:
                    return pause;

                case CommandNames.Information:
                    return information;

                case CommandNames.PrevPage:
                    return prevPage;

                case CommandNames.NextPage:
                    return nextPage;
            }

            return false;
        }

        /// <summary>
        /// 값들을 초기화 합니다.
        /// </summary>
        public void Reset()
        {
            // Leaves upgradeTime and upgradeRate alone; ResetHold must be called to clear those
            // too.
            directionalX = 0.0f;
            directionalY = 0.0f;
            select = false;
            submit = false;
            drag = false;
            dragUp = false;
            cancel = false;
            pause = false;
            information = false;
            prevPage = false;
            nextPage = false;
        }

        /// <summary>
        /// Counterpart of Reset that zeroes only the upgrade values, so isChanged can still be true
        /// afterwards because of the axes or flags.
        /// </summary>
        public void ResetHold()
        {
            upgradeTime = 0.0f;
            upgradeRate = 0.0f;
        }

        /// <summary>
        /// 값을 복사하여 반환합니다.
        /// </summary>
        public UICommandInfo Clone()
        {
            // Copies every field, the two upgrade values included, into a fresh instance whose
            // changes do not reach this one.
            return new UICommandInfo
            {
                // 방향
                directionalX = directionalX,
                directionalY = directionalY,

                upgradeTime = upgradeTime,
                upgradeRate = upgradeRate,

                select = select,

                // 컨펌
                submit = submit,
                drag = drag,
                dragUp = dragUp,
                cancel = cancel,
                pause = pause,
                information = information,

                prevPage = prevPage,
                nextPage = nextPage,
            };
        }
    }
}
