/*
 * Tracks a character's dash charges and lock timers. Setup copies tuning from AbilityData,
 * Initialize refills charges, TryDash decides whether a dash may start, DoDash spends a charge and
 * starts the timers, and ApplyDash pushes the buff and force velocity. Three coroutines share
 * state through the m_is flags. ProcessDashing and ProcessDashingRollback each hold a lock for
 * their force velocity's Duration. ProcessDashCooldown refills one charge per DashCooldownTime
 * until the maximum is reached. The Do and Apply methods are separate, so a caller needs both to
 * get the lock and the motion.
 */
using System.Collections;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class AbilityDash : XBehaviour
    {
        public Character Owner;

        /// <summary>
        /// Base charge count from data. The effective maximum also adds the AdditionalDashCount
        /// stat; see GetDashMaxCount.
        /// </summary>
        public int DashMaxCount;
        public int CurrentDashCount;
        public int AdditionalDashMaxCount;

        public float DashCooldownTime;
        public float DashConditionDistance;

        public AbilityConditions DashCondition;

        public FVNames DashFV;
        public FVNames DashRollbackFV;

        public BuffNames DashBuff;
        public BuffNames DashRollbackBuff;

        /// <summary>
        /// Cloned data looked up by FV name. Only its Duration is read here, to time the dash and
        /// rollback locks. When a clone is null, no lock coroutine starts.
        /// </summary>
        public ForceVelocityData DataDashForceVelocity;
        public ForceVelocityData DataDashRollbackForceVelocity;

        public UICooldownProgressBar DashProgressBar;

        /// <summary>
        /// Each lock coroutine sets its flag to true when it starts and false when it ends. TryDash
        /// refuses while any of these flags is true.
        /// </summary>
        private bool m_isDashing;
        private bool m_isDashingRollback;
        /// <summary>
        /// Raised only when the refill loop starts with zero charges. At zero charges, TryDash
        /// already refuses through CurrentDashCount.
        /// </summary>
        private bool m_isDashCooldown;

        private Coroutine m_dashingCoroutine;
        private Coroutine m_dashingRollbackCoroutine;
        /// <summary>
        /// Null whenever no refill loop is running. StartDashCooldown relies on this to avoid
        /// starting a second loop.
        /// </summary>
        private Coroutine m_dashingCooldownCoroutine;

        /// <summary>
        /// Recomputed on each call, so a stat change during a refill loop moves its target.
        /// Example: base 2 and a final stat value of 1.4, which rounds to 1, give 3. RoundToInt
        /// sends .5 to the even integer, so a stat value of 2.5 adds 2.
        /// </summary>
        private int GetDashMaxCount()
        {
            if (Owner != null)
            {
                CharacterStat stat = Owner.statSystem.Find(StatNames.AdditionalDashCount);
                if (stat != null)
                {
                    return (DashMaxCount + Mathf.RoundToInt(stat.CalculateFinalValue(true)));
                }
            }

            return DashMaxCount;
        }

        /// <summary>
        /// Null data leaves every field as it was.
        /// </summary>
        public void Setup(AbilityData data)
        {
            if (data != null)
            {
                DashCondition = data.DashCondition;

                DashFV = data.DashFV;
                DashRollbackFV = data.DashRollbackFV;

                DashBuff = data.DashBuff;
                DashRollbackBuff = data.DashRollbackBuff;

                DashMaxCount = data.DashCount;
                DashCooldownTime = data.DashCooldown;
                DashConditionDistance = data.DashConditionDistance;

                DataDashForceVelocity = JsonDataManager.FindForceVelocityDataClone(data.DashFV);
                DataDashRollbackForceVelocity = JsonDataManager.FindForceVelocityDataClone(data.DashRollbackFV);
            }
        }

        /// <summary>
        /// Flags are cleared before the coroutines are stopped because a stopped coroutine never
        /// runs its closing assignment, which would leave a lock stuck at true. Charges refill to
        /// the current effective maximum.
        /// </summary>
        public void Initialize()
        {
            m_isDashing = false;
            m_isDashingRollback = false;
            m_isDashCooldown = false;

            SetDashCount(GetDashMaxCount());

            StopDash();
            StopDashCooldown();
        }

        public void SetDashProgressBar(UICooldownProgressBar progressBar)
        {
            DashProgressBar = progressBar;
        }

        /// <summary>
        /// Counts below 1 are formatted with ToErrorString, others as plain numbers. With no bar
        /// assigned, only the field changes.
        /// </summary>
        private void SetDashCount(int count)
        {
            CurrentDashCount = count;

            if (DashProgressBar != null)
            {
                if (CurrentDashCount < 1)
                {
                    DashProgressBar.SetCountText(CurrentDashCount.ToErrorString());
                }
                else
                {
                    DashProgressBar.SetCountText(CurrentDashCount.ToString());
                }
            }
        }

        /// <summary>
        /// Only player characters broadcast. The payload is the count after the charge is spent,
        /// because DoDash calls this last.
        /// </summary>
        private void SendGlobalEventPlayerDash()
        {
            if (Owner != null)
            {
                if (Owner is PlayerCharacter)
                {
                    GlobalEvent<int>.Send(GlobalEventType.PLAYER_CHARACTER_ABILITY_DASH, CurrentDashCount);
                }
            }
        }

        /// <summary>
        /// The checks run in order: dash lock, rollback lock, cooldown lock, charges, then the
        /// position condition.
        /// </summary>
        public bool TryDash()
        {
            if (m_isDashing)
            {
                return false;
            }

            if (m_isDashingRollback)
            {
                return false;
            }

            if (m_isDashCooldown)
            {
                return false;
            }

            if (CurrentDashCount <= 0)
            {
                return false;
            }

            if (DashCondition == AbilityConditions.Whatever)
            {
                return true;
            }
            else if (DashCondition == AbilityConditions.IsGround)
            {
                return Owner.collisionController.IsGrounded;
            }
            else if (DashCondition == AbilityConditions.IsSameGround)
            {
                // IsSameGround reads Owner.TargetCharacter, so it needs a target to be set. It
                // passes only when the owner is grounded and both characters report the same
                // VerticalCollision.
                bool isGround = Owner.collisionController.IsGrounded;
                bool isSameGround = (Owner.TargetCharacter.collisionController.VerticalCollision ==
                    Owner.collisionController.VerticalCollision);
                return isGround && isSameGround;
            }
            else if (DashCondition == AbilityConditions.IsAir)
            {
                return !Owner.collisionController.IsGrounded;
            }

            // Any other condition value refuses the dash.
            return false;
        }

        /// <summary>
        /// Does not call TryDash itself, so callers check first; the count is decremented
        /// unconditionally.
        /// </summary>
        public void DoDash()
        {
            // Cleared before StopDash so an interrupted dash cannot leave the lock stuck.
            // StartDash sets the lock again at once, because StartCoroutine runs the body up to
            // its first yield.
            m_isDashing = false;
            m_isDashingRollback = false;

            StopDash();
            StartDash();

            SetDashCount(CurrentDashCount - 1);
            // If a refill loop is already running, this does nothing, and the loop simply sees the
            // lower count. Example: with max 2, two quick dashes leave 0 charges. One charge
            // returns DashCooldownTime after the first dash and the second after twice that.
            StartDashCooldown();
            SendGlobalEventPlayerDash();
        }

        /// <summary>
        /// Pushes the motion: the buff first, then the force velocity that carries the same buff
        /// name.
        /// </summary>
        public void ApplyDash()
        {
            ApplyDashBuff();
            ApplyDashFV();
        }

        /// <summary>
        /// A buff already present is levelled up instead of being added again. BuffNames.None skips
        /// this step.
        /// </summary>
        private void ApplyDashBuff()
        {
            if (DashBuff != BuffNames.None)
            {
                if (Owner.buffSystem.ContainsKey(DashBuff) == true)
                {
                    Owner.buffSystem.LevelUp(DashBuff);
                }
                else
                {
                    Owner.buffSystem.Add(DashBuff);
                }
            }
        }

        /// <summary>
        /// Owner is passed as both arguments of SetUp.
        /// </summary>
        private void ApplyDashFV()
        {
            FVInfo info = new FVInfo();
            info.SetUp(DashFV, Owner, Owner);
            info.SetFVBuff(DashBuff);
            Owner.SetForceVelocity(info);
        }

        private void StartDash()
        {
            if (DataDashForceVelocity != null)
            {
                m_dashingCoroutine = StartCoroutine(ProcessDashing(DataDashForceVelocity.Duration));
            }
        }

        private void StopDash()
        {
            if (m_dashingCoroutine != null)
            {
                StopCoroutine(m_dashingCoroutine);
                m_dashingCoroutine = null;
            }
        }

        /// <summary>
        /// Holds m_isDashing for the given duration. The flag becomes true synchronously inside
        /// StartDash.
        /// </summary>
        private IEnumerator ProcessDashing(float duration)
        {
            m_isDashing = true;

            yield return new WaitForSeconds(duration);

            m_isDashing = false;
        }

        /// <summary>
        /// Only the rollback lock is restarted. No charge is spent and no cooldown starts.
        /// </summary>
        public void DoDashRollback()
        {
            m_isDashingRollback = false;

            StopDashRollback();
            StartDashRollback();
        }

        /// <summary>
        /// Unlike ApplyDash, the rollback buff is only attached to the FVInfo; it is not added to
        /// the buff system here.
        /// </summary>
        public void ApplyDashRollback()
        {
            FVInfo info = new FVInfo();
            info.SetUp(DashRollbackFV, Owner, Owner);
            info.SetFVBuff(DashRollbackBuff);
            Owner.SetForceVelocity(info);
        }

        private void StartDashRollback()
        {
            if (DataDashRollbackForceVelocity != null)
            {
                m_dashingRollbackCoroutine = StartCoroutine(ProcessDashingRollback(DataDashRollbackForceVelocity.Duration));
            }
        }

        private void StopDashRollback()
        {
            if (m_dashingRollbackCoroutine != null)
            {
                StopCoroutine(m_dashingRollbackCoroutine);
                m_dashingRollbackCoroutine = null;
            }
        }

        private IEnumerator ProcessDashingRollback(float duration)
        {
            m_isDashingRollback = true;

            yield return new WaitForSeconds(duration);

            m_isDashingRollback = false;
        }

        /// <summary>
        /// The handle check keeps at most one refill loop running.
        /// </summary>
        private void StartDashCooldown()
        {
            if (m_dashingCooldownCoroutine == null)
            {
                m_dashingCooldownCoroutine = StartCoroutine(ProcessDashCooldown(DashCooldownTime));
            }
        }

        private void StopDashCooldown()
        {
            if (m_dashingCooldownCoroutine != null)
            {
                StopCoroutine(m_dashingCooldownCoroutine);
                m_dashingCooldownCoroutine = null;
            }
        }

        /// <summary>
        /// The lock is set only when the loop starts at zero charges. Example with max 1: a dash
        /// leaves 0, so the lock is set. After DashCooldownTime the count becomes 1, the lock
        /// clears and the loop ends.
        /// </summary>
        private IEnumerator ProcessDashCooldown(float dashCooldownTime)
        {
            if (CurrentDashCount == 0)
            {
                m_isDashCooldown = true;
            }

            while (CurrentDashCount < GetDashMaxCount())
            {
                yield return new WaitForSeconds(dashCooldownTime);
                // Capped with Min because the maximum is reread and may have dropped during the
                // wait.
                SetDashCount(Mathf.Min(CurrentDashCount + 1, GetDashMaxCount()));

                if (CurrentDashCount != 0)
                {
                    m_isDashCooldown = false;
                }
            }

            // Covers the case where the loop body never ran.
            if (CurrentDashCount != 0)
            {
                m_isDashCooldown = false;
            }

            // Clearing the handle lets the next DoDash start a new loop.
            m_dashingCooldownCoroutine = null;
        }
    }
}
