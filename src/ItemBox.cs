/*
 * A box that takes its price, if it has one, when operated and spawns its reward on the operate
 * animation event.
 */
namespace ObmeRix {

    public class ItemBox : MapObject {
        public DropObjectSpawner RewardSpawner;

        #region Operate

        public override void Operate() {
            if (IsOperated) {
                return;
            }

            if (Currency == CurrencyNames.None) {
                base.Operate();
            }
            else {
                // The price is checked with TryUseWithUI and then spent with Use. If the check
                // fails, the sensor's price prompt is pressed and IsOperated stays false, so the
                // box can be tried again.
                if (GameApp.data.currency.TryUseWithUI(Currency, Price)) {
                    GameApp.data.currency.Use(Currency, Price);
                    base.Operate();
                }
                else {
                    if (m_sensor != null) {
                        m_sensor.PressPriceInteraction();
                    }
                }
            }
        }

        #endregion Operate

        public override void OnAnimationOperateEvent() {
            if (RewardSpawner != null) {
                RewardSpawner.Spawn();
            }
        }

    }
}
