/*
 * Shows the current weapon passive's icon, refreshed on start and on each enable, and hides the
 * icon when the current passive is None. It skips the refresh while GameApp.data or Icon is
 * missing.
 */
namespace ObmeRix.UI
{
    public class UCWeaponPassiveIcon : UCBaseIcon
    {
        protected override void OnEnabled()
        {
            base.OnEnabled();
            Setup();
        }

        protected override void OnStart()
        {
            base.OnStart();
            Setup();
        }

        public void Setup()
        {
            if (GameApp.data != null && Icon != null)
            {
                WeaponPassiveNames weaponPassiveName = GameApp.data.weapon.CurrentWeaponPassiveName;
                if (weaponPassiveName != WeaponPassiveNames.None)
                {
                    Icon.SetActive(true);
                    Icon.Image.SetWeaponPassive(weaponPassiveName);
                }
                else
                {
                    Icon.SetActive(false);
                }
            }
        }
    }
}
