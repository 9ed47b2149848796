using UnityEngine;
using UnityEngine.Events;


namespace ObmeRix
{
    /// <summary>
    /// Exposes GameOption's character-input lock and mana switch as instance methods on a
    /// component, each forwarding to the static call. The float overloads wait delayTime through
    /// CoroutineNextTimer before forwarding; zero or negative delays act at once.
    /// </summary>
    public class GameOptionController : XBehaviour
    {
        public void LockCharacterInput()
        {
            GameOption.LockCharacterInput();
        }

        public void UnlockCharacterInput()
        {
            GameOption.UnlockCharacterInput();
        }

        /// <summary>
        /// Locks are counted in GameOption, so each delayed lock needs a matching unlock to release
        /// input.
        /// </summary>
        public void LockCharacterInput(float delayTime)
        {
            if (delayTime > 0.0f)
            {
                CoroutineNextTimer(delayTime, GameOption.LockCharacterInput);
            }
            else
            {
                GameOption.LockCharacterInput();
            }
        }

        public void UnlockCharacterInput(float delayTime)
        {
            if (delayTime > 0.0f)
            {
                CoroutineNextTimer(delayTime, GameOption.UnlockCharacterInput);
            }
            else
            {
                GameOption.UnlockCharacterInput();
            }
        }

        public void SetManaInfinity()
        {
            GameOption.SetManaInfinity(true);
        }

        public void ResetManaInfinity()
        {
            GameOption.SetManaInfinity(false);
        }
    }
}
