/*
 * Applies a cursor texture, visibility and lock mode, handing SetCursor from Start to the base
 * class's CoroutineNextFrame.
 */
using UnityEngine;

namespace ObmeRix
{
    public class CursorController : XBehaviour
    {
        [SerializeField]
        public Texture2D CursorTexture;

        [SerializeField]
        public bool IsVisible;

        [SerializeField]
        public bool IsLocked;

        private void Start()
        {
            CoroutineNextFrame(SetCursor);
        }

        private void SetCursor()
        {
            // With no texture nothing is applied, visibility and lock state included.
            if (CursorTexture != null)
            {
                // Hotspot Vector2.zero is the texture's top-left corner; ForceSoftware makes Unity
                // draw the cursor in software.
                Cursor.SetCursor(CursorTexture, Vector2.zero, CursorMode.ForceSoftware);
                Cursor.visible = IsVisible;

                if (IsLocked)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                }
            }
        }
    }
}
