/*
 * Vital is the hit-receiving part of a character or projectile. On init it fills any missing
 * collider, rigidbody, owning Character and Projectile from parent objects, and it holds the
 * Health, Barrier and Mana items. Damage flows through TryDamage, then DoDamage, then Damaged: the
 * barrier takes the hit first and Health decides death, after which OnDamage or OnDie fire both
 * the UnityAction delegates and the serialized callbacks. Death disables the box collider and
 * moves the object to layer 0, and ResetValue restores DefaultLayer and the collider. Non-critical
 * damage texts from player weapons and cores are merged per hitmark, so repeated hits grow one
 * number instead of stacking texts.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class Vital : Entity
    {
        /// <summary>
        /// When left null after init, this vital has no dodge, evasion, defence or reflection, and
        /// no buff state blocks its damage.
        /// </summary>
        public Character Owner;
        public Projectile OwnerProjectile;
        public BoxCollider2D boxCollider2D;
        public Collider2D collider2D;
        public Rigidbody2D rigidbody2D;
        public Health health;
        public Barrier barrier;
        public Mana mana;

        /// <summary>
        /// These delegates receive the DamageInfo, while the matching callback events below are
        /// invoked without arguments.
        /// </summary>
        public UnityAction<DamageInfo> damageEvent;
        public UnityAction<DamageInfo> dieEvent;
        public UnityAction<DamageInfo> suicideEvent;

        public VitalDamageEvent damageCallback;
        public VitalDieEvent dieCallback;
        public VitalSuicideEvent suicideCallback;

        #region - Damage Text -
        /// <summary>
        /// These hold merged texts that are still open, keyed by hitmark, and m_floatyNames mirrors
        /// the keys. Entries leave when their text despawns or the vital dies.
        /// </summary>
        private Dictionary<HitmarkNames, UI.XFloatyText> m_floatyTexts = new Dictionary<HitmarkNames, UI.XFloatyText>();
        private List<HitmarkNames> m_floatyNames = new List<HitmarkNames>();

        /// <summary>
        /// With no owner, nothing is shown. Hits that are not from a player weapon or core, and all
        /// critical hits, always get a fresh text. Other hits add to the open text for their
        /// hitmark, or spawn and register a new one. Example: three non-critical hits of 12 with
        /// one hitmark read as a single 36.
        /// </summary>
        private void SpawnDamageFlotyText(DamageInfo damageInfo)
        {
            if (Owner == null)
            {
                return;
            }

            if (!EnumChecker.IsPlayerWeapon(damageInfo.Weapon) &&
                !EnumChecker.IsPlayerCore(damageInfo.Weapon))
            {
                SpawnDamageFloatyText(damageInfo);
                return;
            }

            if (damageInfo.isCritical)
            {
                SpawnDamageFloatyText(damageInfo);
                return;
            }

            var floatyText = FindDamageFlotyText(damageInfo.DataHitmark.Name);

            // 기존 것을 디스폰시키며 숫자만 늘립니다.
            if (floatyText != null)
            {
                AddDamageToFloatyText(floatyText, damageInfo.resultDamageValue);
                return;
            }

            floatyText = SpawnDamageFloatyText(damageInfo);
            if (floatyText != null)
            {
                // Without this callback, later hits with this hitmark would find the despawned
                // text in the dictionary and add to it.
                floatyText.AutoDespawn.RegisterCallbackDespawn(() =>
                {
                    RemoveDamageFlotyText(damageInfo.DataHitmark.Name);
                });

                m_floatyTexts.Add(damageInfo.DataHitmark.Name, floatyText);
                m_floatyNames.Add(damageInfo.DataHitmark.Name);
            }
        }

        private UI.XFloatyText FindDamageFlotyText(HitmarkNames hitmarkName)
        {
            if (m_floatyTexts.ContainsKey(hitmarkName))
            {
                return m_floatyTexts[hitmarkName];
            }

            return null;
        }

        /// <summary>
        /// The existing text is reused with the new damage added, and no second text is spawned.
        /// </summary>
        private void AddDamageToFloatyText(UI.XFloatyText floatyText, int damage)
        {
            // 기존 것을 디스폰시키며 숫자만 늘립니다.
            if (floatyText != null)
            {
                floatyText.AddNumber(damage);
                floatyText.StopDespawn();
                floatyText.ApplyFontType();
            }
        }

        /// <summary>
        /// Texts are dropped for hitmarks marked IgnoreFloatyText. Execution and DeadlyPoison have
        /// fixed fonts. Otherwise a critical hit wins over the element core (Electric, Ignition,
        /// Frozen), which wins over linked bleeding or poison stacks, and plain Damage is the
        /// fallback. The spawned text is returned so later hits can merge into it. Owner.HUDPoint
        /// is read, so the caller checks Owner first.
        /// </summary>
        private UI.XFloatyText SpawnDamageFloatyText(DamageInfo damageInfo)
        {
            var dataHitmark = damageInfo.DataHitmark;

            // 데미지 표시가 생략된 경우는 무조건 리턴
            if (dataHitmark.IgnoreFloatyText)
            {
                return null;
            }

            if (damageInfo.HitmarkName == HitmarkNames.Execution)
            {
                return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Execution, Owner.HUDPoint);
            }

            // DamageInfo에 등급별 데미지 폰트를 표시
            switch (damageInfo.HitmarkName)
            {
                case HitmarkNames.Execution:
                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Execution, Owner.HUDPoint);
                case HitmarkNames.DeadlyPoison:
                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Poisoning, Owner.HUDPoint);
                default:
                    {
                        // A result of exactly int.MaxValue shows no text.
                        if (damageInfo.resultDamageValue < int.MaxValue)
                        {
                            if (damageInfo.isCritical)
                            {
                                return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.CriticalDamage, Owner.HUDPoint);
                            }

                            CoreTypes type = damageInfo.DamageCore;
                            switch (type)
                            {
                                case CoreTypes.Electric:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.ElectricDamage, Owner.HUDPoint);
                                case CoreTypes.Ignition:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.IgnitionDamage, Owner.HUDPoint);
                                case CoreTypes.Frozen:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.FrozenDamage, Owner.HUDPoint);
                            }

                            StackNames stackName = damageInfo.LinkedStack;
                            switch (stackName)
                            {
                                case StackNames.SniperAmmo3Bleeding:
                                case StackNames.RazorBleeding:
                                case StackNames.GigaDrillBleeding:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Bleeding, Owner.HUDPoint);
                                case StackNames.PoisonousMushroomPoisoning:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Poisoning, Owner.HUDPoint);
                                default:
                                    return XFloatyTextManager.Instance.SpawnDamage(damageInfo.resultDamageValue, UI.XFloatyText.FontTypes.Damage, Owner.HUDPoint);
                            }
                        }

                        return null;
                    }
            }
        }

        /// <summary>
        /// Names that are already gone are ignored, for example after ClearDamageFlotyText has run
        /// on death.
        /// </summary>
        private void RemoveDamageFlotyText(HitmarkNames hitmarkName)
        {
            if (m_floatyTexts.ContainsKey(hitmarkName))
            {
                m_floatyTexts.Remove(hitmarkName);
            }

            if (m_floatyNames.Contains(hitmarkName))
            {
                m_floatyNames.Remove(hitmarkName);
            }
        }

        /// <summary>
        /// Only the references are dropped. Texts still on screen later reach
        /// RemoveDamageFlotyText, which ignores the missing keys.
        /// </summary>
        private void ClearDamageFlotyText()
        {
            m_floatyTexts.Clear();
            m_floatyNames.Clear();
        }
        #endregion // Damage Text

        #region Property
        public int CurrentHealth
        {
            get { return health.Current; }
        }

        public int MaxHealth
        {
            get { return health.Max; }
        }

        public float HealthRate
        {
            get { return health.Rate; }
        }

        /// <summary>
        /// The barrier is optional, so these three accessors read 0 without one.
        /// </summary>
        public int CurrentBarrier
        {
            get { return (barrier != null) ? barrier.Current : 0; }
        }

        public int MaxBarrier
        {
            get { return (barrier != null) ? barrier.Max : 0; }
        }

        public float BarrierRate
        {
            get { return (barrier != null) ? barrier.Rate : 0f; }
        }

        public int CurrentMana
        {
            get { return mana.Current; }
        }

        public int MaxMana
        {
            get { return mana.Max; }
        }

        public float ManaRate
        {
            get { return mana.Rate; }
        }

        public int DefaultLayer { get; set; }

        /// <summary>
        /// This is true only for an owned vital whose owner is not a player, drone, boss or elite.
        /// Elites are counted by IsEliteVital instead, and a vital with no Character owner is
        /// neither.
        /// </summary>
        public bool IsMonsterVital
        {
            get
            {
                if (Owner != null)
                {
                    if (Owner is PlayerCharacter)
                    {
                        return false;
                    }
                    if (Owner is Drone)
                    {
                        return false;
                    }
                    if (Owner is BossCharacter)
                    {
                        return false;
                    }
                    if (Owner is EliteCharacter)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        public bool IsEliteVital
        {
            get { return Owner != null && Owner is EliteCharacter; }
        }

        // from PlayerCharacter Script
        private Vector2 normalColliderOffset = new Vector2(0.0f, -0.11f);
        /// <summary>
        /// These are the standing and sitting box shapes applied by LoadNormalCollider and
        /// LoadSitCollider. Sitting halves the height from 1.24 to 0.62 and lowers the offset.
        /// </summary>
        private Vector2 normalColliderSize = new Vector2(0.67f, 1.24f);
        private Vector2 sitColliderOffset = new Vector2(0f, -0.395f);
        private Vector2 sitColliderSize = new Vector2(0.67f, 0.62f);
        #endregion // Property

        #region Flow
        /// <summary>
        /// The starting layer is recorded here because death and immunity later move the object to
        /// layer 0 and SetGameObjectLayer must put it back.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            DefaultLayer = gameObject.layer;

            if (collider2D == null)
            {
                collider2D = ComponentEx.FindFirstParentCompnent<Collider2D>(this);
            }

            if (rigidbody2D == null)
            {
                rigidbody2D = ComponentEx.FindFirstParentCompnent<Rigidbody2D>(this);
            }

            if (Owner == null)
            {
                Owner = ComponentEx.FindFirstParentCompnent<Character>(this);
            }

            if (OwnerProjectile == null)
            {
                OwnerProjectile = ComponentEx.FindFirstParentCompnent<Projectile>(this);
            }

            Generate();
        }

        /// <summary>
        /// The items are refilled before the layer and collider are restored, which makes a vital
        /// that went through OnDie hittable again.
        /// </summary>
        public void ResetValue()
        {
            if (health != null)
            {
                health.ResetValue();
            }

            if (barrier != null)
            {
                barrier.ResetValue();
            }

            if (mana != null)
            {
                mana.ResetValue();
            }

            SetGameObjectLayer();
            SetColliderEnabled(true);
        }
        #endregion // Flow

        /// <summary>
        /// A blocked Damagable or DamagableProjectile buff state rules out damage. Otherwise the
        /// vital is damageable while health is above zero, so health must be assigned.
        /// </summary>
        public bool CheckDamagable()
        {
            if (Owner != null)
            {
                if (Owner.IsBlockedState(BuffState.Damagable) == true)
                {
                    return false;
                }

                if (Owner.IsBlockedState(BuffState.DamagableProjectile) == true)
                {
                    return false;
                }
            }

            return health.Current > 0;
        }

        /// <summary>
        /// The owner's died or despawned flags count as dead even while health remains.
        /// </summary>
        public bool CheckDied()
        {
            if (Owner != null)
            {
                if (Owner.IsDied == true)
                {
                    return true;
                }

                if (Owner.IsDespawned == true)
                {
                    return true;
                }
            }

            return health.Current <= 0;
        }

        #region - Sub Methods -
        /// <summary>
        /// Both boxes are built around their centers. The collider box sits at position plus the
        /// collider offset and uses the collider's size as stored, with no scale applied. The debug
        /// drawing is red on overlap and yellow otherwise.
        /// </summary>
        public bool CheckColliderInArea(Vector3 areaPosition, Vector3 areaSize)
        {
            if (boxCollider2D != null)
            {
                Rect rect0 = CreateRect(areaPosition, areaSize);
                Vector3 offset = boxCollider2D.offset;
                Rect rect1 = CreateRect(this.position + offset, boxCollider2D.size);
                if (rect0.Overlaps(rect1))
                {
                    DebugEx.DrawRectangle(rect0, Color.red, 0.0f);
                    DebugEx.DrawRectangle(rect1, Color.white, 0.0f);
                    return true;
                }
                else
                {
                    DebugEx.DrawRectangle(rect0, Color.yellow, 0.0f);
                    DebugEx.DrawRectangle(rect1, Color.white, 0.0f);
                }
            }

            return false;
        }

        /// <summary>
        /// This converts center and size to a Rect's corner form. Example: center (2,3) and size
        /// (4,2) give a corner at (0,2).
        /// </summary>
        private Rect CreateRect(Vector3 position, Vector3 size)
        {
            return new Rect(position - size * 0.5f, size);
        }

        /// <summary>
        /// This is an open ring measured from this vital's position rather than its collider
        /// bounds, and collider2D only gates the test. With radiusMin 1 and radius 3, distances of
        /// exactly 1 or 3 fail.
        /// </summary>
        public bool CheckColliderInArea(Vector3 areaPosition, float radiusMin, float radius)
        {
            if (collider2D != null)
            {
                float dis = Vector3.Distance(areaPosition, position);
                if (dis > radiusMin && dis < radius)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The bound is strict, so a distance equal to radius fails.
        /// </summary>
        public bool CheckColliderInArea(Vector3 areaPosition, float radius)
        {
            if (collider2D != null)
            {
                float dis = Vector3.Distance(areaPosition, position);
                if (dis < radius)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A missing collider logs an error and matches nothing.
        /// </summary>
        public bool CompareCollider(Collider2D collider)
        {
            if (collider2D != null)
            {
                return collider2D.Equals(collider);
            }
            else
            {
                Log.Error("Vital`s Coliider is null. {0}", this.GetHierarchyPath());
            }
            return false;
        }

        /// <summary>
        /// The test uses the current layer, which OnDie and SetImmunity change to 0.
        /// </summary>
        public bool CompareLayer(GameMasks[] gameMasks)
        {
            int layer = GameLayer.Mask.ConcatMask(gameMasks);
            return GameLayer.Mask.IsInMask(gameObject.layer, layer);
        }

        /// <summary>
        /// The damage is attributed to the given attacker, or to the owner when none is given.
        /// Death runs OnDie and then suicideCallback. If the barrier and health leave the vital
        /// alive, only an error is logged.
        /// </summary>
        public void Suicide(Character attacker = null)
        {
            // 캐릭터의 자살은 DamageInfo를 동해서 처리하도록 구현 한다.
            DamageInfo damageInfo = null;
            if (damageInfo == null)
            {
                damageInfo = new DamageInfo();
            }
            else
            {
                damageInfo.Reset();
            }

            damageInfo.ResetAttackEntity();
            damageInfo.SetAttacker(attacker != null ? attacker : Owner);
            damageInfo.SetTarget(this);
            damageInfo.SetHitmark(HitmarkNames.Suicide);
            damageInfo.LoadDefaultDamage();
            damageInfo.LoadAdditionalDamageValue();
            damageInfo.CalculateResultDamage();

            if (Damaged(damageInfo))
            {
                OnDie(damageInfo);
                if (suicideCallback != null)
                {
                    suicideCallback.Invoke();
                }
            }
            else
            {
                Log.Error("Failed to suicide. {0}", this.GetHierarchyPath());
            }
        }
        #endregion // Sub Methods

        #region Callback Methods
        #region Defence
        /// <summary>
        /// Without an owner, the vital never dodges, evades, defends or reflects.
        /// </summary>
        public bool TryDodge()
        {
            return Owner != null && Owner.TryDodge();
        }

        public bool TryEvasion()
        {
            return Owner != null && Owner.TryEvasion();
        }

        public bool TryDefence(DamageInfo damageInfo)
        {
            return Owner != null && Owner.TryDefence(damageInfo);
        }

        /// <summary> 방어막이 있는 경우 발생될 이벤트 </summary>
        public void DoDefence(DamageInfo damageInfo)
        {
            if (Owner != null)
            {
                Owner.OnDefence(damageInfo);
            }
        }

        public bool TryReflect(DamageInfo damageInfo)
        {
            return Owner != null && Owner.TryReflect(damageInfo);
        }

        /// <summary> 공격을 반사할 때 발생될 이벤트 </summary>
        public void DoReflect(DamageInfo damageInfo)
        {
            if (Owner != null)
            {
                Owner.DoReflect(damageInfo);
            }
        }
        #endregion // Defence

        #region Damage
        /// <summary>
        /// Both the vital's own checks and the owner's TryDamage must pass.
        /// </summary>
        public bool TryDamage()
        {
            if (CheckDamagable() == false)
            {
                return false;
            }

            if (Owner != null && Owner.TryDamage() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Player mana recovery and the attack global event fire whether or not the hit killed.
        /// </summary>
        public void DoDamage(DamageInfo damageInfo)
        {
            if (!Damaged(damageInfo))
            {
                OnDamage(damageInfo);
            }
            else
            {
                SpawnExecutionFloatyText(damageInfo.HitmarkName);
                OnDie(damageInfo);
            }

            damageInfo.RecoveryPlayerMana();
            damageInfo.SendAttackGlobalEvent();
        }

        /// <summary>
        /// The barrier can lower resultDamageValue through the shared DamageInfo, and only a
        /// positive remainder reaches health. A fully absorbed hit returns false, so it cannot
        /// kill. For merged player hits, the second text call adds the remainder to the text the
        /// first call opened.
        /// </summary>
        protected bool Damaged(DamageInfo damageInfo)
        {
            if (barrier != null && barrier.Current > 0)
            {
                // FloatyText 는 데미지보다 먼저 적용한다.
                // 배리어로 감소되는 수치를 적용시키기 위함.
                SpawnDamageFlotyText(damageInfo);

                barrier.Damaged(ref damageInfo);
            }

            if (damageInfo.resultDamageValue > 0)
            {
                SpawnDamageFlotyText(damageInfo);

                return health.Damaged(damageInfo);
            }

            return false;
        }

        protected void OnDamage(DamageInfo damageInfo)
        {
            if (damageEvent != null)
            {
                damageEvent(damageInfo);
            }

            if (damageCallback != null)
            {
                damageCallback.Invoke();
            }
        }

        /// <summary>
        /// Listeners run first. The collider is then switched off and the layer set to 0, so masks
        /// that exclude layer 0 stop finding the vital, and merged texts are forgotten.
        /// </summary>
        protected void OnDie(DamageInfo damageInfo)
        {
            if (dieEvent != null)
            {
                dieEvent(damageInfo);
            }

            if (dieCallback != null)
            {
                dieCallback.Invoke();
            }

            SetColliderEnabled(false);
            ResetGameObjectLayer();
            ClearDamageFlotyText();
        }
        #endregion // Damage

        #region Vital
        /// <summary>
        /// The HealPower stat scales the heal: 0.5 turns 100 into 150 and -0.2 turns it into 80. A
        /// magnification of about zero keeps the value exact. The floaty text shows the scaled
        /// amount, and Owner must be set.
        /// </summary>
        public void HealHealth(int value)
        {
            if (health != null && health.TryHeal() == true)
            {
                float magnification = Owner.statSystem.FindValue(StatNames.HealPower);
                int hpValue = value;
                if (!Mathf.Approximately(magnification, 0f))
                {
                    hpValue = Mathf.RoundToInt(value * (1f + magnification));
                }

                health.Heal(hpValue);
                health.SpawnFloatyText(hpValue);
                health.SpawnHealVFX();
            }
        }

        /// <summary>
        /// The HealPower scaling matches HealHealth, but no text or effect is shown.
        /// </summary>
        public void HealWithoutFX(int value)
        {
            if (health != null && health.TryHeal() == true)
            {
                float magnification = Owner.statSystem.FindValue(StatNames.HealPower);
                int hpValue = value;
                if (!Mathf.Approximately(magnification, 0f))
                {
                    hpValue = Mathf.RoundToInt(value * (1f + magnification));
                }

                health.Heal(hpValue);
            }
        }

        public void ReChargeBarrier(int value)
        {
            if (barrier != null && barrier.TryRecharge() == true)
            {
                //재충전시 추가적인 옵션 없음
                barrier.Recharge(value);
            }
        }

        /// <summary>
        /// The text shows the requested amount even when clamping recovers less. Example: at
        /// 95/100, a value of 20 shows 20 but adds 5.
        /// </summary>
        public void RecoveryMana(int value)
        {
            if (mana != null && mana.TryRecovery() == true)
            {
                mana.Recovery(value);
                mana.SpawnFloatyText(value);
                mana.SpawnRecoveryVFX();
            }
        }
        #endregion // Vital
        #endregion // Callback Methods

        #region - Sub Methods -
        public void LoadNormalCollider()
        {
            boxCollider2D.size = normalColliderSize;
            boxCollider2D.offset = normalColliderOffset;
        }

        public void LoadSitCollider()
        {
            boxCollider2D.size = sitColliderSize;
            boxCollider2D.offset = sitColliderOffset;
        }

        /// <summary> 무적 상태값 설정 </summary>
        public void SetImmunity(bool value)
        {
            // Immunity uses the same layer-0 and disabled-collider state as death. Ending immunity
            // restores DefaultLayer and re-enables the collider.
            if (value)
            {
                ResetGameObjectLayer();
            }
            else
            {
                SetGameObjectLayer();
            }
            SetColliderEnabled(!value);
        }

        public void SetColliderEnabled(bool value)
        {
            if (boxCollider2D != null)
            {
                boxCollider2D.enabled = value;
            }
        }

        public void SetGameObjectLayer()
        {
            gameObject.layer = DefaultLayer;
        }

        public void ResetGameObjectLayer()
        {
            // Layer 0 is Unity's built-in Default layer.
            gameObject.layer = 0;
        }

        /// <summary>
        /// Only the Execution and FreezeExecute hitmarks show a state text, and Owner must be set
        /// for them.
        /// </summary>
        private void SpawnExecutionFloatyText(HitmarkNames hitmarkName)
        {
            switch (hitmarkName)
            {
                case HitmarkNames.Execution:
                    {
                        Owner.SpawnFloatyStateText(StringGetter.GetStateName("Execution"));
                    }
                    break;
                case HitmarkNames.FreezeExecute:
                    {
                        Owner.SpawnFloatyStateText(StringGetter.GetStateName("FreezeExecute"));
                    }
                    break;
            }
        }
        #endregion // Sub Methods
    }
}
