/*
 * Places and orients an effect's sprite relative to its default local position, which OnInit
 * captures. SetFlip mirrors the sprite, and optionally its local x or y position, when facing
 * left. ApplyOffset moves it to a random point within RandomArea around that default.
 */
using UnityEngine;

namespace ObmeRix
{
    public class VFXRenderer : XBehaviour
    {
        public SpriteRenderer   Renderer;
        public bool             UseRotateToDirection;
        public bool UseFlipX, UseFlipY;
        public bool UseFlipPositionX, UseFlipPositionY;

        /// <summary>
        /// Flip and offset positions are all computed from this captured value, so repeated calls
        /// do not add up.
        /// </summary>
        private Vector3         defaultLocalPosition;
        /// <summary> 캐릭터 바라보는 방향으로 표시 범위</summary>
        public Vector2 RandomArea;

        protected override void OnInit()
        {
            base.OnInit();
            defaultLocalPosition = transform.localPosition;
        }

        /// <summary> 방향에 따른 회전 값 조작 </summary>
        private void RefreshRotation(Vector3 direction)
        {
            if (UseRotateToDirection)
            {
                if (!VectorEx.IsZero(direction))
                {
                    var angle = AngleEx.ToAngle(position, position + direction);
                    Renderer.transform.rotation = Quaternion.Slerp(Renderer.transform.rotation, Quaternion.Euler(0.0f, 0.0f, angle), 1);
                }
                else
                {
                    Renderer.transform.rotation = Quaternion.identity;
                }
            }
        }

        public void SetFlip(bool facingRight)
        {
            if (UseFlipX)
            {
                // Flips happen when facing left, i.e. when facingRight is false.
                Renderer.flipX = !facingRight;
            }
            if (UseFlipY)
            {
                Renderer.flipY = !facingRight;
            }
            if (UseFlipPositionX)
            {
                if (facingRight)
                {
                    transform.localPosition = new Vector3(defaultLocalPosition.x, defaultLocalPosition.y);
                }
                else
                {
                    // Mirrors x about the parent, e.g. a default of (0.5, 0.2) facing left gives
                    // (-0.5, 0.2). Both branches build a two-component vector, so z becomes 0.
                    transform.localPosition = new Vector3(-defaultLocalPosition.x, defaultLocalPosition.y);
                }
            }
            if (UseFlipPositionY)
            {
                if (facingRight)
                {
                    transform.localPosition = new Vector3(defaultLocalPosition.x, defaultLocalPosition.y);
                }
                else
                {
                    transform.localPosition = new Vector3(defaultLocalPosition.x, -defaultLocalPosition.y);
                }
            }
        }

        public void ApplyOffset()
        {
            if (transform != null)
            {
                // Each axis is drawn from minus to plus its RandomArea value. A zero RandomArea
                // returns the sprite to its default position. The result replaces any position
                // SetFlip set.
                var offsetX = UnityEngine.Random.Range(-RandomArea.x, RandomArea.x);
                var offsetY = UnityEngine.Random.Range(-RandomArea.y, RandomArea.y);
                transform.localPosition = defaultLocalPosition + new Vector3(offsetX, offsetY);
            }
        }
    }
}
