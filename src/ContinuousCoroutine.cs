/*
 * Pairs a target's SID with the coroutine that repeats an effect on it.
 */
using UnityEngine;

namespace ObmeRix
{
    public class ContinuousCoroutine
    {
        public SID SID; // 대상의 식별자.
        public Coroutine coroutine;
    }
}
