/*
 * Dialog whose per-frame work only forwards input to a scroll view.
 */
namespace ObmeRix.UI
{
    public class DialogUnlockWeaponEnhance : XDialog
    {
        public override DialogNames DialogName => DialogNames.UnlockWeaponEnhance;
        public UCBaseScrollView ScrollView;

        /// <summary>
        /// 매프레임마다 갱신
        /// </summary>
        protected void LateUpdate()
        {
            if (!ScrollView.InputBlock)
            {
                ScrollView.UpdateInput();

                // If the scroll view became input-blocked during this update, the dialog's own
                // input block is cleared.
                if (ScrollView.InputBlock)
                {
                    SetInputBlock(false);
                }
            }
        }
    }
}
