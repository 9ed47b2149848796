/*
 * Holds one snapshot of character input: two axis values, two hold timers and a set of one-shot
 * flags. Input code fills it through Add, the Add overload that takes a value, and AddUp.
 * isChanged, IsChangedHold, Equals and Get read it back, and Clone makes an independent copy for a
 * consumer to keep. Reset clears the axes and flags but leaves chargeHold and skillHold, which
 * only ResetHold zeroes, so a charge held over several frames keeps growing while the per-frame
 * flags are cleared between them. Float fields are compared with Mathf.Approximately rather than
 * ==.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Serializable lets Unity serialize an instance that sits in a field of a component.
    /// </summary>
    [Serializable]
    public class CommandInfo
    {
        /// <summary>
        /// Add sets these axes to exactly -1 or 1, while the Add overload with a value stores any
        /// float. Get only recognises the exact ±1 values.
        /// </summary>
        public float directionalX = 0.0f;        // x방향 
        public float directionalY = 0.0f;        // y방향 

        /// <summary>
        /// This value counts seconds of charge held. It grows by Time.deltaTime in Add(Charge,
        /// value). It is zeroed by AddUp(Charge), by AddUp(Skill), by the Jump, Dash, Skill and
        /// SubWeapon presses, and by ResetHold, but not by Reset.
        /// </summary>
        public float chargeHold = 0.0f;         // 차징 입력 Hold 유지 시간

        /// <summary>
        /// Within this class only AddUp(Skill), ResetHold and Clone touch skillHold. isChanged and
        /// IsChangedHold do not read it, though Equals compares it.
        /// </summary>
        public float skillHold = 0.0f;          // 스킬 입력 Hold 유지 시간

        public bool jumpDown = false;           // 점프
        public bool jumpUp = false;             // 점프 Hold 종료
        public bool dash = false;               // 대쉬
        public bool subWeapon = false;          // 서브 무기
        public bool skillDown = false;          // 스킬 입력
        public bool skillUp = false;            // 스킬 입력 종료
        public bool attackDown = false;         // 공격
        public bool chargeDown = false;         // 차지
        public bool chargeUp = false;           // 차지 공격
        public bool interaction = false;        // 상호작용
        public bool talk = false;               // 대화하기
        public bool parrying = false;           // 패링

        public bool reload = false;             // 장전

        public bool face = false;               // 따라보기
        public bool flash = false;              // 순간이동 돌진
        public bool blink = false;              // 위치 변경

        /// <summary>
        /// Add(CommandNames.ActiveCore) raises hyperCore, and Get(CommandNames.ActiveCore) reads it
        /// back.
        /// </summary>
        public bool activeGear = false;         // 기어 활성화
        public bool hyperCore = false;          // 하이퍼 코어 활성화

        public bool submit = false;             // 확인, 컨펌
        public bool cancel = false;             // 취소, 메뉴 닫기

        public bool prevPage = false;           // 이전 페이지
        public bool nextPage = false;           // 다음 페이지

        /// <summary>
        /// Returns true when either axis or chargeHold is away from zero, or when any flag is set;
        /// skillHold is not read. It returns on the first hit it finds. Example: a fresh instance
        /// gives false, and after Add(CommandNames.Attack) it gives true.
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

                if (!Mathf.Approximately(chargeHold, 0.0f))
                {
                    return true;
                }

                if (jumpDown)
                {
                    return true;
                }
                if (jumpUp)
                {
                    return true;
                }
                if (dash)
                {
                    return true;
                }
                if (subWeapon)
                {
                    return true;
                }
                if (skillDown)
                {
                    return true;
                }
                if (skillUp)
                {
                    return true;
                }
                if (attackDown)
                {
                    return true;
                }
                if (chargeDown)
                {
                    return true;
                }
                if (chargeUp)
                {
                    return true;
                }
                if (interaction)
                {
                    return true;
                }
                if (talk)
                {
                    return true;
                }
                if (parrying)
                {
                    return true;
                }
                if (reload)
                {
                    return true;
                }
                if (face)
                {
                    return true;
                }
                if (flash)
                {
                    return true;
                }
                if (blink)
                {
                    return true;
                }

                if (hyperCore)
                {
                    return true;
                }
                if (activeGear)
                {
                    return true;
                }

                if (submit)
                {
                    return true;
                }
                if (cancel)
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
        /// This is narrower than isChanged, since only the two axes and chargeHold count. A frame
        /// with a pressed button but no movement and no charge gives false.
        /// </summary>
        public bool IsChangedHold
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

                if (!Mathf.Approximately(chargeHold, 0.0f))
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
        public bool Equals(CommandInfo newCommand)
        {
            // Compares field by field and stops at the first difference. Floats, skillHold
            // included, use Mathf.Approximately, so tiny rounding noise counts as equal.
            // newCommand must not be null, because its fields are read without a check.
            if (!Mathf.Approximately(directionalX, newCommand.directionalX))
            {
                return false;
            }

            if (!Mathf.Approximately(directionalY, newCommand.directionalY))
            {
                return false;
            }

            if (!Mathf.Approximately(chargeHold, newCommand.chargeHold))
            {
                return false;
            }

            if (!Mathf.Approximately(skillHold, newCommand.skillHold))
            {
                return false;
            }

            if (jumpDown != newCommand.jumpDown)
            {
                return false;
            }
            if (jumpUp != newCommand.jumpUp)
            {
                return false;
            }
            if (dash != newCommand.dash)
            {
                return false;
            }
            if (subWeapon != newCommand.subWeapon)
            {
                return false;
            }
            if (skillDown != newCommand.skillDown)
            {
                return false;
            }
            if (skillUp != newCommand.skillUp)
            {
                return false;
            }
            if (attackDown != newCommand.attackDown)
            {
                return false;
            }
            if (chargeDown != newCommand.chargeDown)
            {
                return false;
            }
            if (chargeUp != newCommand.chargeUp)
            {
                return false;
            }
            if (interaction != newCommand.interaction)
            {
                return false;
            }
            if (talk != newCommand.talk)
            {
                return false;
            }
            if (parrying != newCommand.parrying)
            {
                return false;
            }
            if (reload != newCommand.reload)
            {
                return false;
            }
            if (face != newCommand.face)
            {
                return false;
            }
            if (flash != newCommand.flash)
            {
                return false;
            }

            if (hyperCore != newCommand.hyperCore)
            {
                return false;
            }
            if (activeGear != newCommand.activeGear)
            {
                return false;
            }

            if (submit != newCommand.submit)
            {
                return false;
            }
            if (cancel != newCommand.cancel)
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
        /// Answers a per-command query. A direction counts only at exactly ±1 on its axis: with
        /// directionalX at 0.7 from an analog stick, neither DirectionLeft nor DirectionRight is
        /// true. Names not listed in the switch fall through to false.
        /// </summary>
        public bool Get(CommandNames commandName)
        {
            switch (commandName)
            {
                case CommandNames.DirectionUp:
                    return Mathf.Approximately(directionalY, 1.0f);

                case CommandNames.DirectionDown:
                    return Mathf.Approximately(directionalY, -1.0f);

                case CommandNames.DirectionLeft:
                    return Mathf.Approximately(directionalX, -1.0f);

                case CommandNames.DirectionRight:
                    return Mathf.Approximately(directionalX, 1.0f);

                case CommandNames.Jump:
                    return jumpDown;

                case CommandNames.Dash:
                    return dash;

                case CommandNames.Attack:
                    return attackDown;

                case CommandNames.Skill:
                    return skillDown;

                case CommandNames.SubWeapon:
                    return subWeapon;

                case CommandNames.ActiveGear:
                    return activeGear;

                case CommandNames.ActiveCore:
                    return hyperCore;

                case CommandNames.Reload:
                    return reload;

                case CommandNames.Interaction:
                    return interaction;

                case CommandNames.Talk:
                    return talk;
            }

            return false;
        }

        /// <summary>
        /// 값들을 초기화 합니다.
        /// </summary>
        public void Reset()
        {
            // Clears the axes and every flag. chargeHold and skillHold are left as they are so
            // that an ongoing hold survives the per-frame reset; ResetHold must be called to drop
            // them.
            directionalX = 0.0f;
            directionalY = 0.0f;
            jumpDown = false;
            jumpUp = false;
            dash = false;
            subWeapon = false;
            skillDown = false;
            skillUp = false;
            attackDown = false;
            chargeDown = false;
            chargeUp = false;
            interaction = false;
            talk = false;
            parrying = false;
            reload = false;
            face = false;
            flash = false;
            blink = false;
            activeGear = false;
            hyperCore = false;
            submit = false;
            cancel = false;
            prevPage = false;
            nextPage = false;
        }

        /// <summary>
        /// Counterpart of Reset that zeroes only the two hold timers.
        /// </summary>
        public void ResetHold()
        {
            chargeHold = 0.0f;
            skillHold = 0.0f;
        }

        /// <summary>
        /// Records a button press. A direction writes exactly ±1 on its axis, so a later opposite
        /// press on the same axis overwrites the earlier one. Jump, Dash, Skill and SubWeapon also
        /// zero chargeHold, cancelling a charge that was building. The names grouped at the end,
        /// and any name not listed, change nothing here; Interaction and Talk are set through the
        /// overload that takes a value.
        /// </summary>
        public void Add(CommandNames commandName)
        {
            switch (commandName)
            {
                case CommandNames.DirectionUp: directionalY = 1; break;
                case CommandNames.DirectionDown: directionalY = -1; break;
                case CommandNames.DirectionLeft: directionalX = -1; break;
                case CommandNames.DirectionRight: directionalX = 1; break;

                case CommandNames.Jump:
                    {
                        jumpDown = true;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.Dash:
                    {
                        dash = true;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.Attack: attackDown = true; break;

                case CommandNames.Skill:
                    {
                        skillDown = true;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.SubWeapon:
                    {
                        subWeapon = true;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.ActiveGear: activeGear = true; break;

                case CommandNames.ActiveCore: hyperCore = true; break;

                case CommandNames.Reload: reload = true; break;

                case CommandNames.Interaction:
                case CommandNames.Talk:
                case CommandNames.Pause:
                case CommandNames.Information:
                case CommandNames.Parrying:
                case CommandNames.DownJump:
                case CommandNames.Charge:
                    break;
            }
        }

        /// <summary>
        /// Records a button release. Jump only raises jumpUp, while Skill raises skillUp and zeroes
        /// both hold timers.
        /// </summary>
        public void AddUp(CommandNames commandName)
        {
            switch (commandName)
            {
                case CommandNames.Jump: jumpUp = true; break;

                case CommandNames.Skill:
                    {
                        skillUp = true;
                        skillHold = 0.0f;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.Charge:
                    {
                        // A Charge release counts only after some hold time has built up. With
                        // chargeHold at zero the method returns and chargeUp stays false, so a
                        // release with no held Charge before it produces nothing.
                        if (Mathf.Approximately(0.0f, chargeHold))
                        {
                            return;
                        }
                        chargeHold = 0.0f;
                        chargeUp = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Records a held or analog input. Up and Down both write directionalY, and Left and Right
        /// both write directionalX, so the sign must come from value itself: DirectionDown with 1
        /// sets the axis to +1.
        /// </summary>
        public void Add(CommandNames commandName, float value)
        {
            switch (commandName)
            {
                case CommandNames.DirectionUp: directionalY = value; break;
                case CommandNames.DirectionDown: directionalY = value; break;
                case CommandNames.DirectionLeft: directionalX = value; break;
                case CommandNames.DirectionRight: directionalX = value; break;

                case CommandNames.Charge:
                    {
                        // The first Charge call of a hold, detected by chargeHold still being
                        // zero, raises chargeDown; later calls only add time. Example at 60 frames
                        // per second: the first call sets chargeDown and brings chargeHold to
                        // about 0.0167, and the second brings it to about 0.033. If Time.deltaTime
                        // is zero, as with a time scale of 0, chargeHold stays zero and every call
                        // counts as a first one.
                        if (Mathf.Approximately(0.0f, chargeHold))
                        {
                            chargeDown = true;
                        }

                        chargeHold += Time.deltaTime;
                    }
                    break;

                // Has the same effect as Add(CommandNames.SubWeapon).
                case CommandNames.SubWeapon:
                    {
                        subWeapon = true;
                        chargeHold = 0.0f;
                    }
                    break;

                case CommandNames.Interaction: interaction = true; break;

                case CommandNames.Talk: talk = true; break;

                // These presses have no analog meaning, so they are ignored here and go through
                // Add without a value.
                case CommandNames.Jump:
                case CommandNames.Dash:
                case CommandNames.Attack:
                case CommandNames.Skill:
                    break;
            }
        }

        /// <summary>
        /// 값을 복사하여 반환합니다.
        /// </summary>
        public CommandInfo Clone()
        {
            // Builds a new instance with every field copied. All fields are value types, so
            // changing the copy leaves this one untouched.
            return new CommandInfo
            {
                // 방향
                directionalX = directionalX,
                directionalY = directionalY,
                // 점프
                jumpDown = jumpDown,
                jumpUp = jumpUp,
                dash = dash,
                subWeapon = subWeapon,
                // 스킬
                skillDown = skillDown,
                skillHold = skillHold,
                skillUp = skillUp,
                // 공격
                attackDown = attackDown,
                // 차지
                chargeDown = chargeDown,
                chargeHold = chargeHold,
                chargeUp = chargeUp,
                // 상호작용
                interaction = interaction,
                talk = talk,
                // 패링
                parrying = parrying,
                // 장전
                reload = reload,

                // 기타
                face = face,
                flash = flash,
                blink = blink,

                activeGear = activeGear,
                hyperCore = hyperCore,

                submit = submit,
                cancel = cancel,

                prevPage = prevPage,
                nextPage = nextPage,
            };
        }
    }
}
