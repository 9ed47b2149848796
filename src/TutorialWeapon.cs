/*
 * At start, optionally adds, removes or equips a weapon for a tutorial. It does this only when
 * ConditionWeapon is None or matches the current weapon.
 */
namespace ObmeRix
{
    public class TutorialWeapon : XBehaviour
    {
        public WeaponNames ConditionWeapon;

        public WeaponNames Weapon;
        public bool AutoAddWeapon;
        public bool AutoRemoveWeapon;
        public bool AutoSetWeapon;


        protected override void OnStart()
        {
            base.OnStart();

            if (ConditionWeapon != WeaponNames.None)
            {
                if (ConditionWeapon != GameApp.data.weapon.CurrentWeaponName)
                {
                    return;
                }
            }

            // Adding takes precedence: when both AutoAddWeapon and AutoRemoveWeapon are set, only
            // the add runs.
            if (AutoAddWeapon)
            {
                GameApp.data.weapon.AddWeapon(Weapon);
            }
            else if (AutoRemoveWeapon)
            {
                if (GameApp.data.weapon.ContainsWeapon(Weapon))
                {
                    GameApp.data.weapon.RemoveWeapon(Weapon);
                }
            }

            // This runs after the add or remove, so a weapon just added can be set in the same
            // start, while a weapon just removed is skipped.
            if (AutoSetWeapon)
            {
                if (GameApp.data.weapon.ContainsWeapon(Weapon))
                {
                    GameApp.data.weapon.SetWeapon(Weapon);
                }
            }
        }
    }
}
