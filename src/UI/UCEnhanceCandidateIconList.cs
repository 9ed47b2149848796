/*
 * Fills a row of enhance icons from one weapon's data, showing each enhance's icon and level and
 * hiding the slots left over.
 */
using ObmeRix.Data;

namespace ObmeRix.UI
{
    public class UCEnhanceCandidateIconList : XBehaviour
    {
        public WeaponNames WeaponName;
        public UCEnhanceCandidateIcon[] Icons;

        public void Setup(WeaponNames weaponName)
        {
            // WeaponNames.None leaves the icons as they were.
            if (weaponName == WeaponNames.None)
            {
                return;
            }
            WeaponName = weaponName;
            WeaponData weaponData = Data.JsonDataManager.FindWeaponDataClone(WeaponName);
            int level = 0;
            int lastIndex = 0;

            // Icons needs at least as many entries as the weapon has enhances. A level of 0 clears
            // the label and removes the lock, while a positive level only sets the label.
            for (int i = 0; i < weaponData.WeaponEnhances.Length; i++)
            {
                Icons[i].SetActive(true);
                Icons[i].SetIcon(WeaponName, weaponData.WeaponEnhances[i]);

                level = GameApp.data.enhance.GetLevel(weaponData.WeaponEnhances[i]);
                if (level == 0)
                {
                    Icons[i].ResetLevel();
                    Icons[i].DeactiveLock();
                }
                else
                {
                    Icons[i].SetLevel(level);
                }

                lastIndex = i;
            }

            // Slots after the last filled one are hidden: three enhances across five icons leave
            // icons 3 and 4 hidden.
            for (int i = lastIndex + 1; i < Icons.Length; i++)
            {
                Icons[i].SetActive(false);
            }
        }
    }
}
