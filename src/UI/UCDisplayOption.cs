/*
 * Defines the contract shared by rows of the display panel, plus one row type that toggles full
 * screen, borderless or VSync. Setup reads the current setting into a local flag and shows the
 * selected mark. Decide flips the flag, applies it through GameOption, updates the mark and always
 * returns false. Select and Deselect only switch the focus frame and the text color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public abstract class UCDisplayControlItem : XBehaviour
    {
        public int Index;

        /// <summary>
        /// Called by the display control on each Activate to load the current state.
        /// </summary>
        public abstract void Setup();

        public abstract void Refresh();

        public abstract void Select();

        public abstract void Deselect();

        /// <summary>
        /// UCDisplayControl.Decide does not read the returned bool.
        /// </summary>
        public abstract bool Decide();

        public abstract void Cancel();

        public abstract void Execute();
    }

    public class UCDisplayOption : UCDisplayControlItem
    {
        public enum Types
        {
            FullScreen,
            Borderless,
            VSync,
        }

        public Types Type;
        public UCBaseImage Focus;
        public UCBaseImage Selected;
        public UCBaseText ContentText;

        /// <summary>
        /// Mirrors the current value of the setting chosen by Type; it is set in Setup and flipped
        /// in Decide.
        /// </summary>
        private bool m_isDecided;
        private Vector2Int m_borderSize = new Vector2Int(8, 40);

        public override void Setup()
        {
            // A Type outside the three cases leaves the flag as it was.
            switch (Type)
            {
                case Types.FullScreen:
                    m_isDecided = GameOption.IsFullScreen;
                    break;
                case Types.Borderless:
                    m_isDecided = GameOption.IsBorderless;
                    break;
                case Types.VSync:
                    m_isDecided = GameOption.IsVSync;
                    break;
                default:
                    break;
            }

            if (Selected != null)
            {
                Selected.SetActive(m_isDecided);
            }
        }

        public override void Refresh()
        {
        }

        public override void Select()
        {
            if (Focus != null)
            {
                Focus.SetActive(true);
            }

            if (ContentText != null)
            {
                ContentText.RefreshSelectColor(TextStates.Selected);
            }
        }

        public override void Deselect()
        {
            if (Focus != null)
            {
                Focus.SetActive(false);
            }

            if (ContentText != null)
            {
                ContentText.RefreshSelectColor(TextStates.Enabled);
            }
        }

        public override bool Decide()
        {
            // Flips first, so GameOption receives the new state.
            m_isDecided = !m_isDecided;

            switch (Type)
            {
                case Types.FullScreen:
                    GameOption.SetFullScreen(m_isDecided);
                    // Window-mode changes schedule UpdateBorderless 0.1 s later on the real-time
                    // timer; VSync does not.
                    CoroutineNextRealTimer(0.1f, GameOption.UpdateBorderless);
                    break;
                case Types.Borderless:
                    GameOption.SetBorderless(m_isDecided);
                    CoroutineNextRealTimer(0.1f, GameOption.UpdateBorderless);
                    break;
                case Types.VSync:
                    GameOption.SetVSync(m_isDecided);
                    break;
                default:
                    break;
            }

            if (Selected != null)
            {
                Selected.SetActive(m_isDecided);
            }

            return false;
        }

        public override void Cancel()
        {
        }

        public override void Execute()
        {
        }
    }
}
