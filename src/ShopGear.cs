/*
 * A shop slot that offers one gear for sale. Setup stores the gear name and reads its grade, price
 * and currency from the gear data. ShopGearGroup then calls Activate to show the icon, panel and
 * price prompt, and Lock or Unlock to grey the slot out. When the player enters the sensor the
 * slot flashes and spawns a details panel; on exit the panel is removed and the group is told.
 * Operate charges the discounted price and grants or upgrades the gear.
 */
using ObmeRix.Data;
using UnityEngine;


namespace ObmeRix {
    public class ShopGear : MapObject {
        public XSpriteRenderer Panel;
        public XSpriteRenderer LockIcon;
        /// <summary>
        /// GearNames.None means the slot holds no gear; TryActivate and SpawnUIDetails both check
        /// for it.
        /// </summary>
        private GearNames m_gearName;
        public GearNames GearName { get { return m_gearName; } }
        private Grades m_grade;
        public ShopGearGroup GearGroup;
        public Transform UIDetailPoint;
        private ObmeRix.UI.UIGearDetails UIDetails;
        private ObmeRix.UI.UIRiskGearDetails UIRiskDetails;

        public int Index;
        public bool IsInPlayer;

        public CurrencyNames CustomCurrency;
        public int CustomPrice;

        /// <summary>
        /// Flat amount taken off Price in GetPrice before the rate is applied.
        /// </summary>
        private int m_discountPrice;
        /// <summary>
        /// Fraction taken off after the flat discount; 0 means no rate discount.
        /// </summary>
        private float m_discountRate;
        /// <summary>
        /// Set by Activate and cleared by Deactivate. Lock and Unlock read it, so an inactive slot
        /// shows no lock icon and keeps its sensor locked.
        /// </summary>
        private bool m_isActive;

        protected override void OnStart() {
            base.OnStart();

            // The panel stays hidden until Activate or a sensor entry flashes it to full alpha.
            SetPanelAlpha(0f);
        }

        public void Setup(GearNames gearName) {
            m_gearName = gearName;
            LoadGearData();
        }

        /// <summary>
        /// A CustomCurrency other than None replaces both the data's price and its currency with
        /// CustomPrice and CustomCurrency. If no gear data is found, grade, price and currency keep
        /// their previous values.
        /// </summary>
        private void LoadGearData() {
            var data = JsonDataManager.FindGearDataClone(m_gearName);
            if (data != null) {
                m_grade = data.Grade;

                if (CustomCurrency != CurrencyNames.None) {
                    Price = CustomPrice;
                    Currency = CustomCurrency;
                } else {
                    Price = data.Price;
                    Currency = data.Currency;
                }
            }
        }

        public bool TryActivate() {
            return m_gearName != GearNames.None;
        }

        public void Activate() {
            // The prompt shows GetPrice as it is at this moment. A discount set afterwards changes
            // what Operate charges but not this prompt until the next Activate.
            SpawnPriceInteraction();
            UpdateSprite();
            UpdatePanelSprite();

            PunchScale1Rewind();
            RendererHitEffect();

            // m_isActive is set last, so any Lock or Unlock called after this treats the slot as
            // active.
            m_isOperated = false;
            m_isActive = true;
        }

        public void Deactivate() {
            m_isActive = false;
            // Locking the sensor stops player interaction while the slot is empty.
            LockSensor();

            if (m_renderer != null) {
                m_renderer.SetSprite(null);
            }

            SetPanelAlpha(0f);
            DespawnPriceInteraction();
        }

        private void UpdateSprite() {
            var sprite = ResourceManager.LoadSprite(SpriteEx.GetGearIconName(m_gearName));
            if (m_renderer != null) {
                m_renderer.SetSprite(sprite);
            }
        }

        private void UpdatePanelSprite() {
            var panelSprite = SpriteEx.GetGearPanelFrame(m_grade);
            if (panelSprite != null && Panel != null) {
                Panel.SetSprite(panelSprite);
            }
        }

        private void RendererHitEffect() {
            if (m_renderer != null) {
                m_renderer.SetAlpha(1f);
                m_renderer.StartHitEffect(0.1f);
            }

            SetPanelAlpha(1f);

            if (Panel != null) {
                Panel.StartHitEffect(0.1f);
            }
        }

        private void SetPanelAlpha(float alpha) {
            if (Panel != null) {
                Panel.SetAlpha(alpha);
            }
        }

        public override void OnEnterPlayerSensor() {
            base.OnEnterPlayerSensor();

            IsInPlayer = true;

            RendererHitEffect();
            SpawnUIDetails();
        }

        public override void OnExitPlayerSensor() {
            base.OnExitPlayerSensor();

            IsInPlayer = false;
            // IsInPlayer is cleared first so this slot no longer holds back the group's OnExit
            // check. GearGroup must be assigned.
            GearGroup.Exit();

            DespawnUIDetails();
        }

        /// <summary>
        /// Always greys the sprite and locks the sensor, but shows the lock icon only on an active
        /// slot.
        /// </summary>
        public override void Lock() {
            base.Lock();

            LockSensor();

            if (m_isActive) {
                if (LockIcon != null) {
                    LockIcon.SetActive(true);
                }
            }

            if (m_renderer != null) {
                m_renderer.EnableGreyScale();
            }
        }

        public override void Unlock() {
            base.Unlock();

            // Only an active slot gets its sensor back, so unlocking a deactivated slot does not
            // make it interactive.
            if (m_isActive) {
                UnlockSensor();
            }

            if (LockIcon != null) {
                LockIcon.SetActive(false);
            }

            if (m_renderer != null) {
                m_renderer.DisableGreyScale();
            }
        }

        public void LockSensor() {
            if (m_sensor != null) {
                m_sensor.Lock();
            }
        }

        public void UnlockSensor() {
            if (m_sensor != null) {
                m_sensor.Unlock();
            }
        }

        public void SetDiscountPrice(int price) {
            m_discountPrice = price;
        }

        public void SetDiscountRate(float rate) {
            m_discountRate = rate;
        }

        /// <summary>
        /// Applies the flat discount first, then the rate, and rounds to the nearest integer.
        /// Example: Price 100, discount 20 and rate 0.25 give 80 × 0.75 = 60.
        /// </summary>
        protected override int GetPrice() {
            return Mathf.RoundToInt((Price - m_discountPrice) * (1f - m_discountRate));
        }

        private void SpawnPriceInteraction() {
            if (m_sensor != null) {
                var price = GetPrice();
                m_sensor.SpawnPriceInteraction(Currency, price);
            }
        }

        private void DespawnPriceInteraction() {
            if (m_sensor != null) {
                m_sensor.DespawnPriceInteraction();
            }
        }

        public override bool TryOperate(PlayerCharacter player) {
            return base.TryOperate(player);
        }

        /// <summary>
        /// Returns at once if the slot is already operated. If the currency check succeeds, the
        /// price is spent, the gear is granted, the sensor-exit handling runs to drop the details
        /// panel and notify the group, and the slot fades out. Otherwise the price prompt is
        /// pressed and the sprite flashes red.
        /// </summary>
        public override void Operate() {
            if (IsOperated) {
                return;
            }

            var price = GetPrice();
            // The check and the spend use the same GetPrice value, so both reflect the current
            // discounts.
            var isUsed = GameApp.data.currency.TryUseWithUI(Currency, price);
            if (isUsed) {
                GameApp.data.currency.Use(Currency, price);
                base.Operate();
                AddGear();
                OnExitPlayerSensor();

                m_renderer.SetHitEffectColor(Color.white);
                m_renderer.StartHitEffect(0.1f);
                m_renderer.FadeOut(1f, 0.5f);
                Panel.FadeOut(1f, 0.5f);
                
                m_renderer.PunchScale1Rewind();

            } else {
                if (m_sensor != null) {
                    m_sensor.PressPriceInteraction();
                }

                m_renderer.SetHitEffectColor(Color.red);
                m_renderer.StartHitEffect(0.1f);
            }
        }

        /// <summary>
        /// 장비 추가
        /// </summary>
        private void AddGear() {
            // Gear with a MaxLevel above 0 is added on the first purchase and upgraded on each
            // later one. Gear without levels is not stored; it is only announced through
            // PLAYER_GEAR_APPLIED, with its enum value as an int. In both cases the notice UI
            // opens for any gear other than None.
            var gearData = JsonDataManager.FindGearDataClone(m_gearName);
            if (gearData == null) {
                return;
            }

            if (gearData.MaxLevel > 0) {
                var containsGear = GameApp.data.gear.ContainsKey(m_gearName);
                if (containsGear) {
                    GameApp.data.gear.Upgrade(m_gearName);
                } else {
                    GameApp.data.gear.Add(m_gearName);
                }
            } else {
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_APPLIED, m_gearName.Enum32ToInt());
            }
            
            if (m_gearName != GearNames.None) {
                GlobalEvent<GearNames>.Send(GlobalEventType.UI_GEAR_NOTICE_OPEN, m_gearName);
            }
        }

        /// <summary>
        /// Risk-grade gear gets its own type of details panel; all other grades share the normal
        /// one. Both are placed at UIDetailPoint.
        /// </summary>
        private void SpawnUIDetails() {
            if (m_gearName != GearNames.None) {
                if (m_grade == Grades.Risk) {
                    UIRiskDetails = ResourceManager.SpawnRiskGearDetails(m_gearName, UIDetailPoint);
                    return;
                }

                UIDetails = ResourceManager.SpawnGearDetails(m_gearName, m_grade, UIDetailPoint);
            }
        }

        /// <summary>
        /// Both references are cleared, so a second exit does nothing.
        /// </summary>
        private void DespawnUIDetails() {
            if (UIDetails != null) {
                UIDetails.Despawn();
                UIDetails = null;
            }

            if (UIRiskDetails != null) {
                UIRiskDetails.Despawn();
                UIRiskDetails = null;
            }
        }
    }
}
