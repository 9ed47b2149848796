/*
 * Base for interactive map objects. It holds spawn, lock and operated state and drives the
 * attached animator, sensor, sounds and effects. It also offers virtual On... hooks for animation
 * and sensor events that subclasses override. A typical run is Spawn, Unlock, TryOperate to check
 * the object may be operated, Operate to start it and Operated to finish it. Rollback returns an
 * operated object to the operable state. Subclasses read IsLocked and IsOperated to guard their
 * own overrides.
 */
using ObmeRix.Audio;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix {
    public class MapObject : Entity {

        public MapObjectNames Name;

        /// <summary>
        /// When left unassigned in the inspector, OnInit fills the collider, renderer, animator and
        /// sensor from this object or its children. The rigidbody and progress bar are not filled.
        /// </summary>
        [SerializeField] protected BoxCollider2D m_boxCollider2D;
        [SerializeField] protected Rigidbody2D m_rigidbody2D;
        [SerializeField] protected MapObjectRenderer m_renderer;
        [SerializeField] protected MapObjectAnimator m_animator;
        [SerializeField] protected MapObjectSensor m_sensor;
        [SerializeField] protected UIProgressBar m_progressBar;
        [SerializeField] protected Vector2 m_progressBarOffset;
        /// <summary>
        /// OnAnimatorOperateStateExit forwards its event to this object as well.
        /// </summary>
        [SerializeField] protected MapObject m_anotherMapObject;

        public bool UsePlayerPoint;
        /// <summary> 오브젝트 조작시 플레이어가 위치할 목표 지점 </summary>
        public Transform PlayerPoint;
        /// <summary> 카메라 이동시 머무를 목표 지점 </summary>
        public Transform CameraPoint;
        /// <summary>
        /// Checked only in OnStart. DefaultLocked wins when both are set. With neither set, the
        /// serialized lock state is kept.
        /// </summary>
        public bool DefaultLocked;
        public bool DefaultUnlocked;
        public bool UseForceFacing;
        public bool PlayerFacingRight;
        /// <summary>
        /// When set, Operate leaves the sensor's interaction and price prompts in place.
        /// </summary>
        public bool UseInfiniteOperation;

        /// <summary>
        /// Set by the first Spawn and not cleared by Despawn, so later Spawn calls do nothing.
        /// </summary>
        [SerializeField] protected bool m_isSpawned;
        [SerializeField] protected bool m_isLocked;
        [SerializeField] protected bool m_isOperated;

        /// <summary>
        /// With CurrencyNames.None the object is free. Otherwise TryOperate checks GetPrice() in
        /// this currency.
        /// </summary>
        public CurrencyNames Currency;
        public int Price;

        public GameObject OperateVFX;
        public GameObject OperatedVFX;

        /// <summary>
        /// Kept only for effects with a nonzero Duration, so they can be force-despawned later.
        /// </summary>
        protected AutoDespawn m_operateVFX;
        protected AutoDespawn m_operatedVFX;

        /// <summary>
        /// Each sound pair is a one-shot clip played at the start and a looping clip whose handle
        /// is kept so it can be stopped.
        /// </summary>
        public string SpawnSFX;
        public string LoopSpawnSFX;
        protected AudioObject m_spawnSFX;

        public string OperateSFX;
        public string LoopOperateSFX;
        AudioObject m_operateSFX;

        public string UnlockSFX;

        public XEvent OnOperateCallback;
        public XEvent OnOperatedCallback;

        public bool IsLocked {
            get { return m_isLocked; }
        }

        public bool IsOperated {
            get { return m_isOperated; }
        }

        /// <summary>
        /// m_isOperated is reset on every init, so the object starts operable whatever its
        /// serialized value.
        /// </summary>
        protected override void OnInit() {
            base.OnInit();

            if (m_boxCollider2D == null) {
                m_boxCollider2D = GetComponent<BoxCollider2D>();
            }
            if (m_renderer == null) {
                m_renderer = GetComponentInChildren<MapObjectRenderer>();
            }
            if (m_animator == null) {
                m_animator = GetComponentInChildren<MapObjectAnimator>();
            }
            if (m_sensor == null) {
                m_sensor = GetComponentInChildren<MapObjectSensor>();
            }

            // CameraPoint falls back to the object's own transform.
            if (CameraPoint == null) {
                CameraPoint = transform;
            }

            m_isOperated = false;
        }

        protected override void OnStart() {
            base.OnStart();

            if (DefaultLocked) {
                Lock();
            }
            else if (DefaultUnlocked) {
                Unlock();
            }
        }

        #region Animation

        public virtual void OnAnimatorSpawnStateEnter() {
        }

        public virtual void OnAnimatorSpawnStateExit() {
        }

        public virtual void OnAnimatorDespawnStateEnter() {
        }

        public virtual void OnAnimatorDespawnStateExit() {
        }

        public virtual void OnAnimatorOperateStateEnter() {
        }

        public virtual void OnAnimationOperateEvent() {
        }

        public virtual void OnAnimationRewardEvent() {
        }

        public virtual void OnAnimatorUnlockStateExit() {
        }

        /// <summary>
        /// Passes the event along the m_anotherMapObject link, so each object in the chain receives
        /// it in turn.
        /// </summary>
        public virtual void OnAnimatorOperateStateExit() {
            if (m_anotherMapObject != null) {
                m_anotherMapObject.OnAnimatorOperateStateExit();
            }
        }

        #endregion Animation

        #region Sensor

        public virtual void OnEnterPlayerSensor() {
            if (m_animator != null) {
                m_animator.OnEnterSensor();
            }
        }

        public virtual void OnExitPlayerSensor() {
            if (m_animator != null) {
                m_animator.OnExitSensor();
            }
        }

        public virtual void OnFollowPlayerPoint() {
        }

        #endregion Sensor

        /// <summary>
        /// Guarded by m_isSpawned. Only the first call activates the object, starts the spawn
        /// animation and plays the spawn sounds.
        /// </summary>
        public virtual void Spawn() {
            if (!m_isSpawned) {
                if (!gameObject.activeSelf) {
                    SetActive(true);
                }

                if (m_animator != null) {
                    m_animator.Spawn();
                }

                SpawnSpawnSFX();

                m_isSpawned = true;
            }
        }

        /// <summary>
        /// If the animator's Destroy returns true, Despawn is not called here. If it returns false,
        /// or there is no animator, the object is despawned at once.
        /// </summary>
        public virtual void Destroy() {
            if (m_animator != null) {
                if (m_animator.Destroy()) {
                    return;
                }
            }
            Despawn();
        }

        /// <summary>
        /// OnDespawn stops the operate effect and the spawn loop sound before the GameObject is
        /// deactivated.
        /// </summary>
        public virtual void Despawn() {
            OnDespawn();
            SetActive(false);
        }

        public virtual void OnDespawn() {
            DespawnOperateVFX();
            DespawnSpawnSFX();
        }

        #region Operate

        /// <summary>
        /// Returns false when locked or already operated. A priced object also returns false when
        /// TryUseWithUI fails for GetPrice(). Free objects skip the currency check entirely.
        /// </summary>
        public virtual bool TryOperate(PlayerCharacter player) {
            if (IsLocked) {
                return false;
            }
            if (IsOperated) {
                return false;
            }

            if (Currency != CurrencyNames.None) {
                int price = GetPrice();
                if (GameApp.data.currency.TryUseWithUI(Currency, price) == false) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Does not check IsLocked or IsOperated itself, so callers and overrides must guard
        /// against repeats. The flag is set last, after the animator, the callback, prompt removal
        /// and effects.
        /// </summary>
        public virtual void Operate() {
            if (m_animator != null) {
                m_animator.Operate();
            }

            CallOnOperateEvent();

            if (!UseInfiniteOperation) {
                // 입력 키 초기화
                DespawnSensorInteractions();
            }

            SpawnOperateVFX();
            SpawnOperateSFX();

            // This flag is what Operated requires before acting and what Rollback clears.
            m_isOperated = true;
        }

        #endregion Operate

        #region Operated

        /// <summary>
        /// Acts only after Operate has set m_isOperated. It stops the operate loop sound, plays the
        /// operated effect and moves the object to layer 0, Unity's Default layer. The flag itself
        /// stays true.
        /// </summary>
        public virtual void Operated() {
            if (m_isOperated) {
                if (m_animator != null) {
                    m_animator.Operated();
                }
                if (OnOperatedCallback != null) {
                    OnOperatedCallback.Invoke();
                }
                DespawnOperateSFX();
                SpawnOperatedVFX();

                gameObject.layer = 0;
            }
        }

        #endregion Operated

        #region Rollback

        /// <summary>
        /// Clears the operated flag, restores layer 14, rolls the animator back and resets the
        /// sensor's IsSense flag. Effects and sounds are left as they are.
        /// </summary>
        public virtual void Rollback() {
            if (m_isOperated) {
                m_isOperated = false;
                gameObject.layer = 14;

                if (m_animator != null) {
                    m_animator.Rollback();
                }
                ResetSense();
            }
        }

        #endregion Rollback

        #region Lock

        /// <summary>
        /// Base Lock and Unlock do not check the current state. Each call replays the animator
        /// transition, and each Unlock call also plays the unlock sound.
        /// </summary>
        public virtual void Lock() {
            m_isLocked = true;
            if (m_animator != null) {
                m_animator.Lock();
            }
        }

        #endregion Lock

        #region Unlock

        public virtual void Unlock() {
            m_isLocked = false;
            if (m_animator != null) {
                m_animator.Unlock();
            }

            SpawnUnlockSFX();
        }

        #endregion Unlock

        /// <summary>
        /// Subclasses may override this to change the price that TryOperate checks and the price
        /// prompt shows.
        /// </summary>
        protected virtual int GetPrice() {
            return Price;
        }

        /// <summary>
        /// Success and Failure only set the animator trigger of that name. They change no state on
        /// the object.
        /// </summary>
        public void Success() {
            if (m_animator != null) {
                m_animator.UpdateAnimatorTrigger("Success");
            }
        }

        public void Failure() {
            if (m_animator != null) {
                m_animator.UpdateAnimatorTrigger("Failure");
            }
        }

        private void CallOnOperateEvent() {
            if (OnOperateCallback != null) {
                OnOperateCallback.Invoke();
            }
        }

        #region Sensor

        /// <summary>
        /// IsSense is cleared before activation, so the re-enabled sensor starts with no sensed
        /// state.
        /// </summary>
        public void ActiveSensor() {
            if (m_sensor != null) {
                m_sensor.IsSense = false;
                m_sensor.SetActive(true);
            }
        }

        public void DeactiveSensor() {
            if (m_sensor != null) {
                m_sensor.SetActive(false);
            }
        }

        public void ResetSense() {
            if (m_sensor != null) {
                m_sensor.IsSense = false;
            }
        }

        #endregion Sensor

        #region Sensor Interaction

        /// <summary>
        /// The price prompt appears only when the sensor's TrySpawnPriceInteraction allows it. It
        /// shows GetPrice() in Currency.
        /// </summary>
        public void SpawnSensorPriceInteraction() {
            if (m_sensor != null) {
                if (m_sensor.TrySpawnPriceInteraction()) {
                    int price = GetPrice();
                    m_sensor.SpawnPriceInteraction(Currency, price);
                }
            }
        }

        public void DespawnSensorInteractions() {
            if (m_sensor != null) {
                m_sensor.DespawnInteraction();
                m_sensor.DespawnPriceInteraction();
            }
        }

        #endregion Sensor Interaction

        #region VFX

        /// <summary>
        /// Loads and plays both clips at the object's position. The loop handle is kept in
        /// m_spawnSFX for DespawnSpawnSFX.
        /// </summary>
        protected void SpawnSpawnSFX() {
            var clip = ResourceManager.LoadClip(SpawnSFX);
            AudioManager.PlaySFXOneShot(clip, position);

            clip = ResourceManager.LoadClip(LoopSpawnSFX);
            m_spawnSFX = AudioManager.PlaySFXLoop(clip, position);
        }

        protected void DespawnSpawnSFX() {
            if (m_spawnSFX != null) {
                AudioManager.StopSFX(m_spawnSFX);
                m_spawnSFX = null;
            }
        }

        protected void SpawnOperateSFX() {
            var clip = ResourceManager.LoadClip(OperateSFX);
            AudioManager.PlaySFXOneShot(clip, position);
            clip = ResourceManager.LoadClip(LoopOperateSFX);
            m_operateSFX = AudioManager.PlaySFXLoop(clip, position);
        }

        protected void DespawnOperateSFX() {
            if (m_operateSFX != null) {
                AudioManager.StopSFX(m_operateSFX);
                m_operateSFX = null;
            }
        }

        protected void SpawnUnlockSFX() {
            AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(UnlockSFX), position);
        }

        /// <summary>
        /// A zero-duration effect is still spawned but not stored, so DespawnOperateVFX never
        /// force-despawns it.
        /// </summary>
        protected void SpawnOperateVFX() {
            if (OperateVFX != null) {
                var autoDespawn = ResourceManager.SpawnVFX(OperateVFX, transform, false);
                if (autoDespawn != null) {
                    if (Mathf.Approximately(0, autoDespawn.Duration) == false) {
                        m_operateVFX = autoDespawn;
                    }
                }
            }
        }

        protected void DespawnOperateVFX() {
            if (m_operateVFX != null) {
                m_operateVFX.ForceDespawn();
                m_operateVFX = null;
            }
        }

        /// <summary>
        /// Follows the same rule as SpawnOperateVFX: only effects with a nonzero Duration are kept
        /// in m_operatedVFX.
        /// </summary>
        protected void SpawnOperatedVFX() {
            if (OperatedVFX != null) {
                var autoDespawn = ResourceManager.SpawnVFX(OperatedVFX, transform, false);
                if (autoDespawn != null) {
                    if (Mathf.Approximately(0, autoDespawn.Duration) == false) {
                        m_operatedVFX = autoDespawn;
                    }
                }
            }
        }

        protected void DespawnOperatedVFX() {
            if (m_operatedVFX != null) {
                m_operatedVFX.ForceDespawn();
                m_operatedVFX = null;
            }
        }

        #endregion VFX

        #region ProgressBar

        /// <summary>
        /// Empty in the base. DespawnProgressBar hands m_progressBar to ResourceManager.Despawn
        /// with no delay and clears the reference.
        /// </summary>
        public virtual void SpawnProgressBar() {
        }

        protected void DespawnProgressBar() {
            if (m_progressBar != null) {
                ResourceManager.Despawn(m_progressBar.gameObject, 0f);
                m_progressBar = null;
            }
        }

        #endregion ProgressBar
    }
}
