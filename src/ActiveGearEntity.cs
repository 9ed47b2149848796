/*
 * Runs one equipped active gear for a Character. LoadData finds the gear's data by name, and
 * OnLoadData then sets the remaining use count and configures the cooldown. A key press is first
 * checked by TryActivate, which also adds the gear's passives to the owner. Activate then carries
 * it out: it executes those passives, applies the buffs, starts a fixed-step cooldown coroutine
 * and spends one use. The coroutine handle and the cooldown object are shared state, and the
 * progress bar shows the time left while a timer runs. Running out of uses removes the gear from
 * saved data and clears this entity.
 */
using System.Collections;

using UnityEngine;

using ObmeRix.Data;
using ObmeRix.UI;

namespace ObmeRix
{
    public class ActiveGearEntity : XBehaviour, IEntity
    {
        private Character owner;        // Owner
        private GearNames gearName;     // 장착한 기어 이름

        private GearData gearData;      // 기어 데이터
        /// <summary>
        /// Used only when gearData.ActiveCount is positive. For other gears, uses are never counted
        /// or limited.
        /// </summary>
        private int remainingCount;     // 남은 사용 횟수

        private XCooldown cooldown;     // 쿨타임
        private UICooldownProgressBar cooldownBar;  // 쿨타임 UI

        /// <summary>
        /// Handle of the running ProcessCooldown. It is null when no timer runs, and
        /// StartActiveGearCooldownTimer relies on that to avoid starting a second timer.
        /// </summary>
        private Coroutine coroutine;    // 코루틴

        public GearNames GearName
        {
            get { return gearName; }
        }

        /// <summary>
        /// Becomes false after Deactivate nulls gearData, so the guarded methods do nothing on a
        /// cleared entity.
        /// </summary>
        private bool IsValidData
        {
            get { return gearData != null && gearData.Name != GearNames.None; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            cooldown = new XCooldown();
        }

        public override void LoadData()
        {
            base.LoadData();

            // SetGearName must run before this, because gearName selects the data. An unknown name
            // leaves IsValidData false and only logs an error.
            gearData = JsonDataManager.FindGearDataClone(gearName);
            if (!IsValidData) 
            {
                Log.Error("Failed to load gear data. {0}", LogString.ToLogString(gearName));
                return;
            }
        }

        public void OnLoadData()
        {
            if (!IsValidData)
            {
                return;
            }

            // A positive saved count wins, so a partly used gear resumes. With ActiveCount 3 and a
            // saved 2, remainingCount becomes 2. A saved 0 falls back to the full 3.
            if (GameApp.data.gear.ActiveGearCount > 0)
            {
                remainingCount = GameApp.data.gear.ActiveGearCount;
            }
            else
            {
                remainingCount = gearData.ActiveCount;
            }

            if (cooldown != null)
            {
                // The reduction is reset to zero on every load, and SetCooldownReduction can raise
                // it again afterwards.
                cooldown.SetReduction(0f);
                cooldown.SetGear(gearName);
                cooldown.SetDuration(gearData.ActiveCooldown);
            }
        }

        // 주인을 설정
        public void SetOwner(Character owner)
        {
            this.owner = owner;
        }

        // 액티브 기어 이름 설정
        public void SetGearName(GearNames gearName)
        {
            this.gearName = gearName;
        }

        // 액티브 기어 독립체를 활성화 (액티브 키를 눌렀을 때 호출)
        public void Activate()
        {
            LogInfo("액티브 기어 독립체를 활성화합니다. {0}", LogString.ToLogString(gearName));

            // If a passive fails TryExecute, the whole activation stops, so no buff is applied, no
            // cooldown starts and no use is spent.
            if (!ExecutePassive())
            {
                return;
            }

            ActivateBuff();
            StartActiveGearCooldownTimer();
            ReduceRemainingCount();
        }

        /// <summary>
        /// Passives not yet in the owner's passive system are skipped here. TryPassiveExecute adds
        /// them, so they only run if TryActivate was called first. Each passive is checked and
        /// executed in turn, so a failure partway through leaves the earlier ones already executed.
        /// </summary>
        private bool ExecutePassive()
        {
            if (gearData.Passives != null)
            {
                for (int i = 0; i < gearData.Passives.Length; ++i)
                {
                    var passive = gearData.Passives[i];
                    if (passive != PassiveNames.None)
                    {
                        if (owner.passiveSystem.ContainsKey(passive))
                        {
                            if (owner.passiveSystem.TryExecute(passive))
                            {
                                owner.passiveSystem.Execute(passive);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private void ActivateBuff()
        {
            if (gearData.Buffs == null)
            {
                return;
            }

            for (int i = 0; i < gearData.Buffs.Length; ++i)
            {
                var buff = gearData.Buffs[i];
                if (buff != BuffNames.None)
                {
                    if (owner.buffSystem.ContainsKey(buff))
                    {
                        owner.buffSystem.Replace(buff, 1, 1);
                    }
                    else
                    {
                        owner.buffSystem.Add(buff);
                    }
                }
            }
        }

        // 액티브 기어 독립체를 비활성화
        public void Deactivate()
        {
            LogInfo("액티브 기어 독립체를 비활성화합니다. {0}", LogString.ToLogString(gearName));

            // The timer is stopped while gearName is still set, so its log lines name the gear
            // being removed.
            StopActiveGearCooldownTimer();
            gearName = GearNames.None;
            gearData = null;
            remainingCount = 0;
        }

        // 게임 데이터를 적용 (액티브는 호출하면 예외)
        public void Apply()
        {
        }

        // 게임 데이터를 해제 (액티브는 호출하면 예외)
        public void Release()
        {
        }

        // 실행
        public void Execute()
        {
        }

        public void Despawn()
        {
            ResourceManager.Despawn(gameObject, 0.0f);
        }

        public bool TryActivate()
        {
            if (!IsValidData)
            {
                return false;
            }

            // The use limit applies only when ActiveCount is positive. Reaching zero uses also
            // clears the entity here.
            if (gearData.ActiveCount > 0)
            {
                if (remainingCount == 0)
                {
                    Deactivate();
                    return false;
                }
            }

            // This is checked before IsCooldown. When CheckIgnore passes, activation is allowed
            // even during a cooldown, and TryPassiveExecute is not run.
            if (cooldown.CheckIgnore(owner))
            {
                // 조건에 따라 쿨타임을 무시
                return true;
            }

            if (cooldown.IsCooldown)
            {
                owner.SpawnFloatyWarningText(WarningTypes.Cooldown);
                return false;
            }

            if (!TryPassiveExecute())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike ExecutePassive, this adds any missing passive with Add(passive, 1, 1) before
        /// testing it. It only calls TryExecute without executing, and returns false at the first
        /// passive that fails.
        /// </summary>
        private bool TryPassiveExecute()
        {
            if (gearData.Passives != null)
            {
                for (int i = 0; i < gearData.Passives.Length; ++i)
                {
                    var passive = gearData.Passives[i];
                    if (passive != PassiveNames.None)
                    {
                        if (!owner.passiveSystem.ContainsKey(passive))
                        {
                            owner.passiveSystem.Add(passive, 1, 1);
                        }

                        if (!owner.passiveSystem.TryExecute(passive))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        // 액티브 기어 쿨다운
        private void StartActiveGearCooldownTimer()
        {
            // The null check on coroutine means a press during a running timer does not restart
            // it.
            if (cooldown != null && coroutine == null)
            {
                LogInfo("액티브 기어의 재사용 대기시간을 시작합니다. {0}, {1}", LogString.ToLogString(gearName), cooldown.Duration);
                coroutine = StartCoroutine(ProcessCooldown());
            }
        }

        private IEnumerator ProcessCooldown()
        {
            float elapsedTime = 0f;
            float lastTime = cooldown.Duration;

            cooldown.SetCooldown(true);
            cooldown.ResetElapsedTime();

            var wait = new WaitForFixedUpdate();
            // Duration is reread on every step, so a change made while the timer runs takes effect
            // at once. A Duration of zero or less ends the loop before any step. Example: with
            // Duration 2 and fixedDeltaTime 0.02 there are about 100 steps, and after the first
            // one lastTime is 1.98 and the slider shows 0.99.
            while (elapsedTime < cooldown.Duration)
            {
                yield return wait;

                // The running total is kept inside cooldown, which was reset just before the loop.
                // The local variable only holds what AddElapsedTime returns.
                elapsedTime = cooldown.AddElapsedTime(Time.fixedDeltaTime);
                lastTime = cooldown.Duration - elapsedTime;
                SetProgressValues(lastTime);
            }

            cooldown.ResetValues();
            if (cooldownBar != null)
            {
                cooldownBar.CallCompletedEvent();
            }
            ResetProgressValues();
            // Cleared last, so a new timer can start once this one completes.
            coroutine = null;
            LogInfo("액티브 기어의 재사용 대기시간을 종료합니다. {0}", LogString.ToLogString(gearName));
        }

        // 액티브 기어 쿨다운을 정지
        public void StopActiveGearCooldownTimer()
        {
            LogInfo("액티브 기어의 재사용 대기시간을 정지합니다. {0}", LogString.ToLogString(gearName));

            // The progress bar is reset below even when cooldown is null.
            if (cooldown != null)
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;
                    LogInfo(" - 액티브 기어의 재사용 대기 코루틴을 정지합니다. {0}", LogString.ToLogString(gearName));
                }
                cooldown.ResetValues();
            }

            ResetProgressValues();
        }

        // 재사용 대기 UI를 설정
        public void SetProgressValues(float lastTime)
        {
            if (cooldownBar != null)
            {
                // The slider shows the fraction of time remaining: 1.5 left of 2 gives 0.75.
                cooldownBar.SetSliderValue(lastTime / cooldown.Duration);
                cooldownBar.SetLastTimeText(lastTime);
            }
        }

        private void ResetProgressValues()
        {
            if (cooldownBar != null)
            {
                cooldownBar.ResetLastTimeText();
                cooldownBar.ResetSliderValue();
                LogInfo(" - 액티브 기어의 재사용 대기 게이지 텍스트를 초기화합니다. {0}", LogString.ToLogString(gearName));
            }
        }

        // 재사용 대기시간 감소 비율을 설정
        public void SetCooldownReduction(float cooldownReduction)
        {
            if (cooldown != null)
            {
                cooldown.SetReduction(cooldownReduction);
            }
        }

        // 재사용 대기 UI를 등록합니다.
        public void SetCooldownProgressBar(UICooldownProgressBar progressBar)
        {
            cooldownBar = progressBar;
        }

        // 재사용 대기 UI에 남은 횟수를 업데이트
        public void UpdateCooldownProgressBarCountText()
        {
            if (!IsValidData)
            {
                return;
            }

            if (cooldownBar == null)
            {
                return;
            }

            // Gears with a use limit show the number of uses left. Unlimited gears get the count
            // text cleared.
            if (gearData.ActiveCount > 0)
            {
                cooldownBar.SetCountText(remainingCount);
            }
            else
            {
                cooldownBar.ResetCountText();
            }
        }

        // 재사용 대기시간을 감소
        public void ReduceCooldown(float percent)
        {
            if (cooldown != null)
            {
                cooldown.ReduceDuration(percent);
            }
        }

        // 남은 횟수를 1 감소
        private void ReduceRemainingCount()
        {
            if (gearData.ActiveCount > 0)
            {
                remainingCount--;
                UpdateCooldownProgressBarCountText();

                // At zero, the gear is removed from saved data and unregistered before Deactivate
                // clears it. Otherwise the new count is saved, and OnLoadData reads it back on the
                // next load.
                if (remainingCount <= 0)
                {
                    GameApp.data.gear.RemoveActive();
                    GameApp.data.gear.UnregisterActive();
                    Deactivate();
                }
                else
                {
                    GameApp.data.gear.SetActiveGearCount(remainingCount);
                }
            }
        }

        private void LogInfo(string format, params object[] args)
        {
            // Sends every message from this class under the gear log category.
            AssetManager.LogInfo(LogInfoTypes.Gear, format, args);
        }
    }
}
