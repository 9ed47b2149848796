/*
 * Picks a random grade by the fixed weights in _rates.
 */
using UnityEngine;

namespace ObmeRix
{
    public static class CoreGacha
    {
        // 등재 확률 :  N = 60%, R = 20%, SR = 10%, SSR = 8%, UR = 2% 순서.
        private static float[] _rates = {
        0.6f,
        0.2f,
        0.1f,
        0.08f,
        0.02f };

        public static Grades Gacha()
        {
            float result = UnityEngine.Random.Range(0f, 1f);
            float cumulativeRate = 0f;

            // Rates are summed from the last index down. Trace with a roll of 0.05: the running
            // sum 0.02 fails, then 0.10 passes at i = 3, which returns enum value 4.
            for (int i = _rates.Length - 1; i >= 0; i--)
            {
                cumulativeRate += _rates[i];
                if (result < cumulativeRate)
                {
                    return BitConvert.IntToEnum32<Grades>(i + 1);
                }
            }

            Log.Error($"CoreGacha::Gacha() - Grade None.");
            return Grades.None;
        }
    }
}
