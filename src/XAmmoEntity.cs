/*
 * Tracks a character's magazine for one attack type. Initialize looks up the owner's AttackEntity
 * for AttackType and loads the magazine size, reload style and timing from hitmark data. Callers
 * then check TryUseFireWithAmmo or TryReload and spend rounds with UseAmmo. Reload either hands
 * off to the reload animation, refills at once, or starts a coroutine that refills everything
 * after one delay or ReloadAmmoCount rounds per delay. m_remainingAmmos, m_isReloading and
 * m_reloadCoroutine are the shared state: the coroutines set m_isReloading and only
 * OnDespawnAmmoProgressBar clears it, while the virtual progress bar and UCAmmo hooks are left
 * empty for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
	public class XAmmoEntity : XBehaviour
    {
        #region Ammo Varaibles

        /// <summary>
        /// Must be set before Initialize, which returns silently without it; GetAdditionalAmmos,
        /// Reload and AddLoadedAmmos use it directly.
        /// </summary>
        public Character Owner;
        public UCAmmo AmmoGroup;
        public UIProgressBar AmmoProgressBar;

        [Tooltip("탄환 정보를 초기화할 때 남아있는 탄환의 수를 초기화하지 않는다.")]
        public bool IsNotSetRemainingAmmosOnInitialize = false;

        /// <summary>
        /// A value of 999 or more means unlimited for UseAmmo and the ammo text, and 0 or less
        /// means the attack has no magazine at all.
        /// </summary>
        public int LoadedAmmos;            // 장전 가능한 탄환의 수
        public int ReloadAmmoCount = 1;   // 장전 후 LoadedAmmos에 추가되는 탄환의 수
        public int AdditionalLoadedAmmos; // 추가 LoadedAmmos 탄환의 수
        public float ReloadDuration;      // 장전 소요 시간
        public float ReloadDurationReduction; // 장전 소요 시간 감소 비율

        public bool UseReloadAnimation;
        public ProjectileReloadTypes ReloadType;

        public CharacterAttackTypes AttackType;
        public AttackEntity AttackEntity;

        protected int m_remainingAmmos = 0;         // 현재 남은 탄환의 수
        protected bool m_isReloading = false;       // 장전 중..
        /// <summary>
        /// Non-null while a reload timer runs; the timer starters refuse to start a second one, and
        /// StopReload uses it to cancel.
        /// </summary>
        protected Coroutine m_reloadCoroutine = null;

        public void OnDespawn()
        {
            DespawnUCAmmo();
        }

        /// <summary>
        /// Needs Owner and AttackType set first; AttackEntity is assigned only after
        /// InitializeValues, so the check below compares against the entity from the previous call.
        /// </summary>
        public void Initialize()
        {
            if (Owner == null)
            {
                return;
            }

            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(AttackType);
            if (attackEntity == null)
            {
                LogWarning("Failed To Initialize Attack Ammo Entity. entity is null. AttackType:{0}", LogString.ToLogString(AttackType));
                return;
            }

            // Re-initializing with the same entity skips the data lookup and only refills the
            // magazine to the current LoadedAmmos.
            if (AttackEntity == attackEntity)
            {
                LogWarning("Failed To Initialize Attack Ammo Entity. entity is same. AttackType: {0}, Entity: {1}",
                    LogString.ToLogString(AttackType), LogString.ToLogString(attackEntity.HitmarkName));

                m_remainingAmmos = LoadedAmmos;
                SetAmmoText();
                return;
            }

            InitializeValues(attackEntity.HitmarkName);

            AttackEntity = attackEntity;

            SetAmmoText();
        }

        protected void InitializeValues(HitmarkNames hitmarkName)
        {
            // When no hitmark data is found, every value keeps what it held before, including
            // LoadedAmmos.
            HitmarkData hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
            if (hitmarkData != null)
            {
                UseReloadAnimation = hitmarkData.UseReloadAnimation;
                ReloadType = hitmarkData.ReloadType;
                ReloadDuration = hitmarkData.ReloadDuration;
                ReloadAmmoCount = hitmarkData.ReloadAmmoCount;

                // Bonus rounds from the owner's stats are added on top, so 3 rounds from data plus
                // 1 extra dash count gives a magazine of 4.
                int loadedAmmos = hitmarkData.LoadedAmmos + GetAdditionalAmmos(hitmarkData.Name);

                LoadedAmmos = loadedAmmos;

                if (IsNotSetRemainingAmmosOnInitialize == false)
                {
                    m_remainingAmmos = loadedAmmos;
                }

                LogInfo("Initialize Values Ammo Entity. Hitmark:{0}, ReloadType:{1}, LoadedAmmos:{2}",
                    LogString.ToLogString(AttackType), ReloadType, LoadedAmmos);
            }
        }

        public void SetReloadDurationReduction(float reduction)
        {
            ReloadDurationReduction = reduction;
        }

        /// <summary>
        /// With a reduction of 0.25, a 2 second reload takes 2 * 0.75 = 1.5 seconds; zero or
        /// negative reductions leave the duration unchanged.
        /// </summary>
        public float GetDuration()
        {
            if (ReloadDurationReduction > 0f)
            {
                return ReloadDuration * (1f - ReloadDurationReduction);
            }

            return ReloadDuration;
        }

        /// <summary>
        /// Only the listed dash and flame cannon hitmarks take bonus rounds from a stat; every
        /// other hitmark gets 0.
        /// </summary>
        public int GetAdditionalAmmos(HitmarkNames hitmarkName)
        {
            switch (hitmarkName)
            {
                case HitmarkNames.KillDash:
                case HitmarkNames.KillDashAttack:
                case HitmarkNames.DarcyDash:
                case HitmarkNames.KatanaDashAttack:
                case HitmarkNames.GaleBlade:
                case HitmarkNames.GaleBlade2:
                    return Owner.statSystem.FindValueToInt(StatNames.AdditionalDashCount);
                case HitmarkNames.IgnitionFlameCannonFire:
                case HitmarkNames.IgnitionFlameCannonProjectile:
                    return Owner.statSystem.FindValueToInt(StatNames.IgnitionFlameCannonAmmos);
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Only the magazine size grows; m_remainingAmmos is not topped up, so the new rounds
        /// arrive with the next reload.
        /// </summary>
        public void AddLoadedAmmos(int loadedAmmos)
        {
            LoadedAmmos += loadedAmmos;
            SetAmmoText();

            // The log subtracts the added amount back out to show the old size, as in 3+2=5.
            LogInfo("AmmoSystem::AddLoadedAmmos() Owner:{0}, LoadedAmmos:{1}+{2}={3}",
                LogString.ToLogString(Owner.Name), LoadedAmmos - loadedAmmos, loadedAmmos, StringGetter.ToSelectString(LoadedAmmos));
        }

        /// <summary>
        /// With UseReloadAnimation the animator handles the reload and nothing is refilled here;
        /// otherwise a positive ReloadDuration starts a timer and a zero one refills at once.
        /// </summary>
        public void Reload()
        {
            if (UseReloadAnimation)
            {
                if (Owner.characterAnimator.TryReload())
                {
                    Owner.characterAnimator.AnimationReload();
                }
                return;
            }

            if (ReloadDuration > 0)
            {
                // A reload already in progress is neither restarted nor extended.
                if (m_isReloading)
                {
                    return;
                }

                // ReloadOneForEachShot shares the one-by-one timer, and ReloadType None falls
                // through without reloading.
                switch (ReloadType)
                {
                    case ProjectileReloadTypes.ReloadAtOnce:
                        StartReloadAtOnceTimer();
                        break;
                    case ProjectileReloadTypes.ReloadOneByOne:
                    case ProjectileReloadTypes.ReloadOneForEachShot:
                        StartReloadOneByOneTimer();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // LoadedAmmo의 값이 계산되고 바로 호출해야 제대로 동작한다.
                switch (ReloadType)
                {
                    case ProjectileReloadTypes.ReloadAtOnce:
                        ReloadAtOnce();
                        break;
                    case ProjectileReloadTypes.ReloadOneByOne:
                    case ProjectileReloadTypes.ReloadOneForEachShot:
                        ReloadOneByOne();
                        break;
                    default:
                        break;
                }
            }
        }

        public void ReloadAtOnce()
        {
            m_remainingAmmos = LoadedAmmos;

            SetAmmoText();
        }

        /// <summary>
        /// Adds ReloadAmmoCount capped at the magazine size: 2 remaining, a count of 3 and a size
        /// of 4 give min(5, 4) = 4.
        /// </summary>
        public void ReloadOneByOne()
        {
            m_remainingAmmos = Mathf.Min(m_remainingAmmos + ReloadAmmoCount, LoadedAmmos);

            SetAmmoText();
        }
        /// <summary>
        /// Does nothing unless a timer coroutine is still running, so a reload that already
        /// finished is not affected.
        /// </summary>
        public void StopReload()
        {
            if (m_reloadCoroutine != null)
            {
                StopCoroutine(m_reloadCoroutine);

                m_reloadCoroutine = null;

                // Reload가 중단됐을 경우, ProgressBar UI를 삭제한다.
                DespawnAmmoProgressBar();
                // The stopped coroutine never reaches its own cleanup, so this call is what clears
                // m_isReloading; in AttackTypeAmmoEntity it also plays the reload-ready effects.
                OnDespawnAmmoProgressBar();
            }
        }

        /// <summary>
        /// Only decides whether firing is allowed and spends no round, which UseAmmo does. Without
        /// a magazine firing is always allowed, and during a reload only ReloadOneByOne lets
        /// remaining rounds be fired.
        /// </summary>
        public bool TryUseFireWithAmmo()
        {
            if (CheckHaveMagazine() == false)
            {
                return true;
            }

            if (CheckReloading())
            {
                return ReloadType == ProjectileReloadTypes.ReloadOneByOne &&
                    TryUseAmmo();
            }

            if (TryUseAmmo() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when a manual reload may start: the attack has a magazine and no reload is running,
        /// however many rounds remain.
        /// </summary>
        public bool TryCommandReload()
        {
            if (CheckHaveMagazine() == false)
            {
                return false;
            }
            if (CheckReloading())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike TryCommandReload, this is true only when the magazine is also empty, as with 0 of
        /// 3 remaining.
        /// </summary>
        public bool TryReload()
        {
            if (CheckHaveMagazine() == false)
            {
                return false;
            }
            if (CheckReloading())
            {
                return false;
            }
            if (TryUseAmmo())
            {
                return false;
            }


            return true;
        }

        public bool CheckUseReload()
        {
            return ReloadType != ProjectileReloadTypes.None;
        }

        public bool CheckReloadOneForEachShot()
        {
            return ReloadType == ProjectileReloadTypes.ReloadOneForEachShot;
        }

        /// <summary>
        /// Logs a warning each time it finds a reload in progress, so polling it during a reload
        /// logs repeatedly.
        /// </summary>
        public bool CheckReloading()
        {
            if (m_isReloading)
            {
                LogWarning("장전 중입니다.");
                return true;
            }
            return false;
        }

        public bool CheckHaveMagazine()
        {
            if (LoadedAmmos > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only checks for a remaining round and logs the count; nothing is spent.
        /// </summary>
        public bool TryUseAmmo()
        {
            if (m_remainingAmmos > 0)
            {
                LogInfo("장전된 탄약이 남았습니다. remainingAmmos: {0}/{1}", m_remainingAmmos, LoadedAmmos);
                return true;
            }

            LogWarning("장전된 탄약이 남아있지 않습니다. remainingAmmos: {0}/{1}", m_remainingAmmos, LoadedAmmos);
            return false;
        }

        /// <summary>
        /// Unlimited magazines of 999 or more never lose rounds; otherwise the clamp keeps an empty
        /// magazine at 0 instead of -1.
        /// </summary>
        public void UseAmmo()
        {
            if (LoadedAmmos < 999)
            {
                m_remainingAmmos = Mathf.Clamp(m_remainingAmmos - 1, 0, LoadedAmmos);

                SetAmmoText();
            }
        }

        public void RefeshFlip(Vector3 scale)
        {
            transform.localScale = scale;
        }

        /// <summary>
        /// The duration is computed once at the start, so a reduction changed mid-reload applies
        /// only from the next reload.
        /// </summary>
        protected void StartReloadAtOnceTimer()
        {
            if (m_reloadCoroutine == null)
            {
                m_reloadCoroutine = StartCoroutine(ProcessReloadAtOnceTimer(GetDuration()));
            }
            else
            {
                Log.Error("장전 Coroutine을 중복으로 호출할 수 없습니다.");
            }
        }

        protected void StartReloadOneByOneTimer()
        {
            if (m_reloadCoroutine == null)
            {
                m_reloadCoroutine = StartCoroutine(ProcessReloadOneByOneTimer(GetDuration()));
            }
            else
            {
                Log.Error("장전 Coroutine을 중복으로 호출할 수 없습니다.");
            }
        }

        /// <summary>
        /// In this path the bar's completion callback, OnDespawnAmmoProgressBar, clears
        /// m_isReloading, separately from the refill after the wait.
        /// </summary>
        protected IEnumerator ProcessReloadAtOnceTimer(float duration)
        {
            m_isReloading = true;

            SpawnAmmoProgressBar();

            SetUseIncreseDespawnProgressBar(true);

            ReloadAmmoProgressBar(duration, OnDespawnAmmoProgressBar);

            yield return new WaitForSeconds(duration);

            ReloadAtOnce();

            // Clearing the handle lets a new timer start and makes StopReload a no-op from here
            // on.
            m_reloadCoroutine = null;
        }

        /// <summary>
        /// Refills ReloadAmmoCount rounds per duration until full; if the magazine is already full,
        /// the loop is skipped and the bar is removed right away.
        /// </summary>
        protected IEnumerator ProcessReloadOneByOneTimer(float duration)
        {
            m_isReloading = true;

            SpawnAmmoProgressBar();

            SetUseIncreseDespawnProgressBar(false);

            // The condition is read again after each wait, so rounds fired during the reload
            // lengthen the loop.
            while (m_remainingAmmos < LoadedAmmos)
            {
                ReloadAmmoProgressBar(duration);

                yield return new WaitForSeconds(duration);

                ReloadOneByOne();
            }

            // This path removes the bar itself because its fills are started without a completion
            // callback.
            DespawnAmmoProgressBar();

            OnDespawnAmmoProgressBar();

            m_reloadCoroutine = null;
        }

        #region ProgressBar

        /// <summary>
        /// These hooks do nothing here; AttackTypeAmmoEntity overrides them to drive a
        /// UIProgressBar.
        /// </summary>
        protected virtual void SpawnAmmoProgressBar()
        {
        }

        protected virtual void SetUseIncreseDespawnProgressBar(bool value)
        {
        }

        protected virtual void DespawnAmmoProgressBar()
        {
        }

        /// <summary>
        /// Overrides must call this base, since it is where a reload is marked finished.
        /// </summary>
        protected virtual void OnDespawnAmmoProgressBar()
        {
            m_isReloading = false;
        }

        protected virtual void ReloadAmmoProgressBar(float duration, UnityEngine.Events.UnityAction OnReload = null)
        {
        }

        #endregion ProgressBar


        #region VFX, SFX

        /// <summary>
        /// Empty hooks for the visible ammo group; AttackTypeAmmoEntity forwards them to a UCAmmo.
        /// </summary>
        public virtual void SpawnUCAmmo()
        {
        }

        public virtual void DespawnUCAmmo()
        {
        }

        public virtual void SetCountUCAmmo()
        {
        }

        public virtual void ReloadOneByOneUIAmmo()
        {
        }

        public virtual void ReloadOnlyOneUIAmmo(int index)
        {
        }

        public virtual void VisibleUCAmmo()
        {
        }

        public virtual void InvisibleUCAmmo()
        {
        }

        /// <summary>
        /// Empty by default but called after each change to the counts, so an override alone keeps
        /// a display current.
        /// </summary>
        public virtual void SetAmmoText()
        {
        }

        /// <summary>
        /// Both log helpers tag their output with LogInfoTypes.Ammo.
        /// </summary>
        protected void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Ammo, format, args);
        }

        protected void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Ammo, format, args);
        }

        #endregion VFX, SFX

        #endregion Ammo Varaibles
    }
}
