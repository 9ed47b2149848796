// NOTE: Ability는 캐릭터의 스킬 시스템이 아니다.
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 캐릭터 만의 특수능력을 설정합니다.
    /// </summary>
    public class AbilitySystem : XBehaviour
    {
        /// <summary>
        /// Owner is needed by most members: LoadData looks up data by Owner.TID, event registration
        /// checks Owner.Type, and the dive and velocity helpers use its vitals, buffs and
        /// controllers without a null check.
        /// </summary>
        [Header("Ref (AbilitySystem)")]
        public Character Owner;             // Owner Character
        /// <summary>
        /// Dash and ForceJump are optional; Initialize hands them the loaded data, and TryDash and
        /// TryForceJump log an error and return false when the data enables the ability but the
        /// component is missing.
        /// </summary>
        public AbilityDash Dash;            // Dash
        public AbilityForceJump ForceJump;  // 강제 점프

        [Header("Data")]
        protected AbilityData m_abilityData;        // AbilityData

        public bool UseDash => m_abilityData != null && m_abilityData.UseDash;
        public bool UseForceJump => m_abilityData != null && m_abilityData.UseForceJump;
        /// <summary>
        /// Not read from ability data; Initialize pushes it to the animator's UseWallSliding
        /// parameter, so later changes reach the animator only on the next Initialize.
        /// </summary>
        [Header("Use")]
        public bool UseWallSliding;

        /// <summary>
        /// Set by TryWallSlide and cleared by ResetWallSlide, which ResetValues calls.
        /// </summary>
        protected bool m_isSliding;                         // 슬라이딩 여부
        protected Coroutine m_slideCoroutine;               // [코루틴 레퍼런스]

        /// <summary>
        /// AirJumpCount holds regular air jumps left, refilled by ResetJumpCount;
        /// AdditionalAirJumpCount holds bonus jumps earned by airborne hits, spent first;
        /// IsPossibleAddAirJumpCount lets at most one bonus be earned between bonus jumps.
        /// </summary>
        [Header("Multiple Jump")]
        public bool UseMultipleJump;
        public bool UseAddMultipleJumpAtAirAttack;  // 공중 공격의 추가 점프
        public int AirJumpCount;
        public float AirJumpCooldown;
        public int AdditionalAirJumpCount;
        public bool IsPossibleAddAirJumpCount;
        /// <summary>
        /// Non-null while a refill timer runs; AddJumpCount uses it to keep a single timer, and the
        /// coroutine clears it when done.
        /// </summary>
        protected Coroutine m_airJumpCooldownCorountine;    // [코루틴 레퍼런스]

        [Header("Multiple AirAttack")]
        public int AirAttackCount;
        public float AirAttackCooldown;
        protected Coroutine m_airAttackCooldownCorountine; // [코루틴 레퍼런스]

        [Header("Dive")]
        protected bool m_isDiveAttack;

        // Consts; ----------------------------------------
        private int m_airJumpMaxCount;
        private int m_airAttackMaxCount;

        /// <summary>
        /// Maxima are read lazily from the game constants and cached; zero means not read yet.
        /// </summary>
        public int AirJumpMaxCount
        {
            get
            {
                // Zero doubles as the not-read marker, so a constant that rounds to 0 is looked up
                // again on every access; a constant of 2.4 caches 2.
                if (m_airJumpMaxCount == 0)
                {
                    m_airJumpMaxCount = Mathf.RoundToInt(JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_CHARACTER_AIR_JUMP_COUNT));
                }
                return m_airJumpMaxCount;
            }
        }

        public int AirAttackMaxCount
        {
            get
            {
                if (m_airAttackMaxCount == 0)
                {
                    m_airAttackMaxCount = Mathf.RoundToInt(JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_CHARACTER_AIR_ATTACK_COUNT));
                }
                return m_airAttackMaxCount;
            }
        }

        public bool UseDiveAttack
        {
            get
            {
                // Player characters take the dive flag from the shared GameApp ability data; other
                // owners use m_abilityData and get false when it is absent.
                if (Owner is PlayerCharacter player)
                {
                    return GameApp.data.ability.UseDiveAttack;
                }

                return m_abilityData != null && m_abilityData.UseDiveAttack;
            }
        }

        public bool IsSliding => m_isSliding;


        public FVNames DiveStartFV => m_abilityData != null ? m_abilityData.DiveStartFV : FVNames.None;

        public FVNames DiveAttackFV => m_abilityData != null ? m_abilityData.DiveAttackFV : FVNames.None;

        /// <summary>
        /// Without data this returns a one-element array holding the enum's default value, so the
        /// dive buff loops still run once.
        /// </summary>
        public BuffNames[] DiveAttackBuffs => m_abilityData != null ? m_abilityData.DiveAttackBuffs : new BuffNames[1];

        public int DiveManaCost => m_abilityData != null ? m_abilityData.DiveManaCost : 0;

        public string DiveVFX => m_abilityData != null ? m_abilityData.DiveVFX : null;

        /// <summary>
        /// Only player-type owners subscribe, so their hits can grant bonus air jumps; Owner must
        /// be set before this runs.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            if (Owner.Type == CharacterTypes.Player)
            {
                GlobalEvent<DamageInfo>.Register(GlobalEventType.PLAYER_CHARACTER_ATTACK_ENEMY, OnPlayerCharacterAttackEnemy);
            }
        }

        /// <summary>
        /// Uses the same Owner.Type test as registration, so the type must not change in between or
        /// the handler stays subscribed.
        /// </summary>
        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (Owner.Type == CharacterTypes.Player)
            {
                GlobalEvent<DamageInfo>.Unregister(GlobalEventType.PLAYER_CHARACTER_ATTACK_ENEMY, OnPlayerCharacterAttackEnemy);
            }
        }

        /// <summary>
        /// Restores jump counts, wall sliding and air attack counts, stopping running refill
        /// timers, then re-initializes Dash when present.
        /// </summary>
        public void ResetValues()
        {
            ResetJumpCount();
            ResetWallSlide();
            ResetAirAttackCount();
            ResetAirAttackCount();

            if (Dash != null)
            {
                Dash.Initialize();
            }
        }

        /// <summary>
        /// Runs the base load first; with no Owner it logs the hierarchy path and leaves
        /// m_abilityData unchanged.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            if (Owner != null)
            {
                m_abilityData = JsonDataManager.FindAbilityDataClone(Owner.TID);
            }
            else
            {
                Log.Error("Owner is null. {0}", this.GetHierarchyPath());
            }
        }

        /// <summary>
        /// 어빌리티를 초기화합니다.
        /// </summary>
        public void Initialize()
        {
            // Must follow LoadData, since Setup receives m_abilityData as it is now; Dash gets its
            // data before its Initialize runs.
            if (Dash != null)
            {
                Dash.Setup(m_abilityData);
                Dash.Initialize();
            }
            if (ForceJump != null)
            {
                ForceJump.Setup(m_abilityData);
            }

            if (Owner != null && Owner.characterAnimator != null)
            {
                Owner.characterAnimator.UpdateAnimatorAbilityParameters(UseWallSliding);
            }
        }

        /// <summary>
        /// Reads m_abilityData.UseDash directly, so LoadData must already have found data; when
        /// dash is disabled it returns false without touching Dash, otherwise it returns what
        /// Dash.TryDash reports.
        /// </summary>
        public bool TryDash()
        {
            if (m_abilityData.UseDash)
            {
                if (Dash != null)
                {
                    bool isDashing = Dash.TryDash();
                    return isDashing;
                }
                else
                {
                    Log.Error("Abilit Data가 설정되어있지않습니다. ({0})", this.GetHierarchyPath());
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as TryDash: needs loaded data, and a missing ForceJump component is logged
        /// and falls through to false.
        /// </summary>
        public bool TryForceJump()
        {
            if (m_abilityData.UseForceJump)
            {
                if (ForceJump != null)
                {
                    bool isForceJump = ForceJump.TryForceJump();
                    return isForceJump;
                }
                else
                {
                    Log.Error("Abilit ForceJump가 설정되어있지않습니다. ({0})", this.GetHierarchyPath());
                }
            }

            return false;
        }

        #region Dash Attack & Fire

        /// <summary>
        /// Both only report the data flags and start nothing; like TryDash they need loaded data.
        /// </summary>
        public bool TryDashAttack()
        {
            return m_abilityData.UseDashAttack;
        }

        public bool TryDashFire()
        {
            return m_abilityData.UseDashFire;
        }

        #endregion Dash Attack & Fire

        #region Wall Slide

        public void ResetWallSlide()
        {
            m_isSliding = false;
        }

        /// <summary>
        /// Sets the flag if clear and returns it, so every call returns true; only ResetWallSlide
        /// clears it.
        /// </summary>
        public bool TryWallSlide()
        {
            if (!m_isSliding)
            {
                m_isSliding = true;
            }
            return m_isSliding;
        }

        #endregion Wall Slide

        #region Multiple Jump

        /// <summary>
        /// Refills regular jumps to the maximum, drops bonus jumps, re-opens earning, and cancels a
        /// pending refill so it cannot add to the fresh count.
        /// </summary>
        public void ResetJumpCount()
        {
            AirJumpCount = AirJumpMaxCount;
            AdditionalAirJumpCount = 0;
            IsPossibleAddAirJumpCount = true;

            if (m_airJumpCooldownCorountine != null)
            {
                StopCoroutine(m_airJumpCooldownCorountine);
                m_airJumpCooldownCorountine = null;
            }
        }

        /// <summary>
        /// Starts a refill timer only if none runs; calls during the wait are ignored, not queued.
        /// Example: cooldown 1.5, count 0, max 2: a call at t=0 gives count 1 at t=1.5, and another
        /// call at t=1 does nothing.
        /// </summary>
        public void AddJumpCount()
        {
            if (m_airJumpCooldownCorountine == null)
            {
                m_airJumpCooldownCorountine = StartCoroutine(ProcessAirJumpCooldownTime());
            }
        }

        /// <summary>
        /// Reports availability without spending; both regular and bonus jumps need
        /// UseMultipleJump, and DoAirJump does the spending.
        /// </summary>
        public bool TryAirJump()
        {
            if (UseMultipleJump)
            {
                if (AirJumpCount > 0)
                {
                    return true;
                }

                if (AdditionalAirJumpCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void DoAirJump()
        {
            // 추가 점프 횟수를 먼저 소모 합니다.
            if (AdditionalAirJumpCount > 0)
            {
                // Spending a bonus jump gives back one air attack, capped at the maximum, and
                // re-opens earning. Example: bonus 1 and air attacks 0 of 1 become bonus 0 and air
                // attacks 1.
                AirAttackCount = Mathf.Clamp(AirAttackCount + 1, 0, AirAttackMaxCount);
                AdditionalAirJumpCount = Mathf.Max(AdditionalAirJumpCount - 1, 0);
                IsPossibleAddAirJumpCount = true;
                return;
            }

            // 점프 횟수를 모두 소모 했다면 사용하지 않습니다.
            if (AirJumpCount > 0)
            {
                // The clamp keeps the count within 0 and the maximum; this method does not check
                // UseMultipleJump, so callers gate with TryAirJump.
                AirJumpCount = Mathf.Clamp(AirJumpCount - 1, 0, AirJumpMaxCount);
            }
        }

        /// <summary>
        /// With a cooldown of about zero nothing is restored and the timer ends at once; otherwise
        /// one jump returns after the wait, capped at the maximum. Clearing the reference lets
        /// AddJumpCount start the next timer.
        /// </summary>
        private System.Collections.IEnumerator ProcessAirJumpCooldownTime()
        {
            if (!Mathf.Approximately(0.0f, AirJumpCooldown))
            {
                yield return new WaitForSeconds(AirJumpCooldown);
                AirJumpCount = Mathf.Clamp(AirJumpCount + 1, 0, AirJumpMaxCount);
            }
            m_airJumpCooldownCorountine = null;
        }

        #endregion Multiple Jump

        #region Multiple AirAttack

        /// <summary>
        /// Refills air attacks and cancels a pending refill, mirroring ResetJumpCount.
        /// </summary>
        public void ResetAirAttackCount()
        {
            AirAttackCount = AirAttackMaxCount;

            if (m_airAttackCooldownCorountine != null)
            {
                StopCoroutine(m_airAttackCooldownCorountine);
                m_airAttackCooldownCorountine = null;
            }
        }

        /// <summary>
        /// Same single-timer rule as AddJumpCount, using AirAttackCooldown.
        /// </summary>
        public void AddAirAttackCount()
        {
            if (m_airAttackCooldownCorountine == null)
            {
                m_airAttackCooldownCorountine = StartCoroutine(ProcessAirAttackCooldownTime());
            }
        }

        public bool TryAirAttack()
        {
            if (AirAttackCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spends one air attack; the clamp holds it at zero when empty, so callers check
        /// TryAirAttack first.
        /// </summary>
        public void DoAirAttack()
        {
            AirAttackCount = Mathf.Clamp(AirAttackCount - 1, 0, AirAttackMaxCount);
        }

        private System.Collections.IEnumerator ProcessAirAttackCooldownTime()
        {
            if (!Mathf.Approximately(0.0f, AirAttackCooldown))
            {
                yield return new WaitForSeconds(AirAttackCooldown);
                AirAttackCount = Mathf.Clamp(AirAttackCount + 1, 0, AirAttackMaxCount);
            }
            m_airAttackCooldownCorountine = null;
        }

        #endregion Multiple AirAttack

        #region Dive

        /// <summary>
        /// Checks in order: enabled, airborne, then the mana check with floating text;
        /// StartDiveAttack is where mana Use is called.
        /// </summary>
        public bool TryDiveAttack()
        {
            if (!UseDiveAttack)
            {
                return false;
            }

            if (Owner.collisionController.IsGrounded)
            {
                return false;
            }

            if (!Owner.MyVital.mana.TryUseWithFloatyText(DiveManaCost))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Spends mana, launches with DiveStartFV, then gives each dive buff, added when absent and
        /// levelled up when present; the command system is reset and re-executed last, after
        /// velocity and buffs are set.
        /// </summary>
        public void StartDiveAttack()
        {
            m_isDiveAttack = true;
            Owner.MyVital.mana.Use(DiveManaCost);
            SetForceVelocity(DiveStartFV);

            for (int i = 0; i < DiveAttackBuffs.Length; i++)
            {
                if (!Owner.buffSystem.ContainsKey(DiveAttackBuffs[i]))
                {
                    Owner.buffSystem.Add(DiveAttackBuffs[i]);
                }
                else
                {
                    Owner.buffSystem.LevelUp(DiveAttackBuffs[i]);
                }
            }

            Owner.commandSystem.ResetCommand();
            Owner.commandSystem.ExecuteCommand();
        }

        /// <summary>
        /// Applies the second velocity, DiveAttackFV, for the dive itself.
        /// </summary>
        public void DoDiveAttack()
        {
            SetForceVelocity(DiveAttackFV);
        }

        /// <summary>
        /// Clears the flag and removes each buff named in DiveAttackBuffs from the owner.
        /// </summary>
        public void ResetDiveAttack()
        {
            m_isDiveAttack = false;

            for (int i = 0; i < DiveAttackBuffs.Length; i++)
            {
                Owner.buffSystem.Remove(DiveAttackBuffs[i]);
            }
        }

        /// <summary>
        /// Shake and vibration always play; the prefab spawns at this component's position only
        /// when DiveVFX is non-empty, which skips it without data.
        /// </summary>
        public void EffectDiveAttack()
        {
            ProCamera.XMainCamera.Instance.Shake(ProCamera.CameraShakePro.ShakeNames.PlayerCharacterDiveAttack);
            JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerDiveAttack);

            string vfx = DiveVFX;
            if (!string.IsNullOrEmpty(vfx))
            {
                ResourceManager.SpawnPrefab(vfx, transform.position);
            }
        }

        #endregion Dive

        /// <summary>
        /// Wraps a named force velocity in a new FVInfo with Owner as both arguments and applies it
        /// to Owner.
        /// </summary>
        protected void SetForceVelocity(FVNames fvName)
        {
            FVInfo fvInfo = new FVInfo();
            fvInfo.SetUp(fvName, Owner, Owner);
            Owner.SetForceVelocity(fvInfo);
        }

        /// <summary>
        /// Grants at most one bonus per opening: needs the feature flag, open earning, a player
        /// owner, an attack method XAttackComparer accepts, and an airborne owner. Example: two
        /// airborne hits before a jump give one bonus; spending it re-opens earning.
        /// </summary>
        private void OnPlayerCharacterAttackEnemy(DamageInfo damageInfo)
        {
            // Is Possible
            if (!UseAddMultipleJumpAtAirAttack)
            {
                return;
            }

            if (!IsPossibleAddAirJumpCount)
            {
                return;
            }

            if (Owner is not PlayerCharacter player)
            {
                return;
            }

            // Attack
            if (XAttackComparer.IsAttack(damageInfo.AttackMethod))
            {
                // Air Attack
                if (!Owner.collisionController.IsGrounded)
                {
                    AdditionalAirJumpCount += 1;
                    IsPossibleAddAirJumpCount = false;
                }
            }
        }
    }
}
