/*
 * Calls Operate on each assigned map object when activated or applied, then runs the apply hook
 * and plays the attack's visual and sound effects.
 */
using UnityEngine;

namespace ObmeRix
{
    public class AttackOperateEntity : AttackEntity
    {
        public MapObject[] MapObjects;

        public override void Activate()
        {
            base.Activate();

            Apply();
        }

        public override bool Apply()
        {
            if (MapObjects != null)
            {
                for (int i = 0; i < MapObjects.Length; i++)
                {
                    // Null slots are skipped without stopping the loop.
                    if (MapObjects[i] != null)
                    {
                        MapObjects[i].Operate();
                    }
                }
            }

            OnApply();
            SpawnAttackVFX(Vector3.zero);

            PlayAttackSFX();
            // Reports success even when no map objects are assigned.
            return true;
        }
    }
}
