/*
 * Forwards animation requests to the character spawned by a spawner on the same GameObject, doing
 * nothing when there is no spawner or no character yet.
 */
using UnityEngine;

namespace ObmeRix
{
    public class SpawnedCharacterAnimator : XBehaviour
    {
        // Variables
        private ICharacterSpawner spawner;

        // 초기화 함수

        protected override void OnInit()
        {
            base.OnInit();

            // Looked up once at init, so a spawner added to the object later is not seen.
            spawner = GetComponent<ICharacterSpawner>();
        }

        public void PlayAnimation(string animationName)
        {
            if (spawner == null)
            {
                return;
            }

            if (spawner.SpawnedCharacter == null)
            {
                return;
            }

            spawner.SpawnedCharacter.characterAnimator.PlayAnimation(animationName);
        }
    }
}
