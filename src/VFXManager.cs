/*
 * Keeps a static registry of live effects, grouped under each AutoDespawn's object name. Callers
 * use it to cap how many copies of one effect exist. The first entry of a name supplies that
 * name's limit settings and is the one ForceDespawnFirstVFX removes. Register and Unregister keep
 * the lists current, and Clear empties all of them.
 */
using System.Collections.Generic;

namespace ObmeRix {
    public static class VFXManager {
        private const int DEFAULT_VISUAL_EFFECT_MAX_COUNT = 10;
        private static MultiMap<string, AutoDespawn> VisualEffects = new MultiMap<string, AutoDespawn>();

        public static bool CheckVFXMaxCount(string fxName)
        {
            if (string.IsNullOrEmpty(fxName))
            {
                return false;
            }

            // Keys can remain with empty lists after Unregister, so every lookup also checks Count
            // > 0 before reading index 0.
            if (VisualEffects.ContainsKey(fxName) && VisualEffects[fxName].Count > 0)
            {
                var limitCount = VisualEffects[fxName][0].LimitCount;
                // A LimitCount of 0 falls back to 10. The check is strictly greater, e.g. with
                // limit 3, four entries give true and three give false.
                if (limitCount == 0)
                {
                    limitCount = DEFAULT_VISUAL_EFFECT_MAX_COUNT;
                }

                return VisualEffects[fxName].Count > limitCount;
            }

            return false;
        }

        public static bool CheckUseLimitCount(string fxName)
        {
            return !string.IsNullOrEmpty(fxName) && VisualEffects.ContainsKey(fxName) && VisualEffects[fxName].Count > 0 && VisualEffects[fxName][0].UseLimitCount;
        }

        public static void ForceDespawnFirstVFX(string fxName)
        {
            // Despawns only when the first entry's UseDespawnFirstOnLimitCount is set. Otherwise
            // it does nothing.
            if (VisualEffects.ContainsKey(fxName) && VisualEffects[fxName].Count > 0 && VisualEffects[fxName][0].UseDespawnFirstOnLimitCount)
            {
                VisualEffects[fxName][0].ForceDespawn();
            }
        }

        public static void Register(AutoDespawn fx)
        {
            if (VisualEffects.ContainsKey(fx.name))
            {
                VisualEffects[fx.name].Add(fx);
            }
            else
            {
                VisualEffects.Add(fx.name, fx);
            }
        }

        public static void Unregister(AutoDespawn fx)
        {
            // An unknown name is ignored. The key stays even when its list becomes empty.
            if (VisualEffects.ContainsKey(fx.name))
            {
                VisualEffects[fx.name].Remove(fx);
            }
        }

        public static void Clear()
        {
            VisualEffects.Clear();
        }
    }
}
