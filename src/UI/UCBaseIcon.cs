/*
 * Groups the layered images of an icon slot and lets callers show or hide the main and grey
 * layers, skipping any layer left unassigned.
 */
namespace ObmeRix.UI
{
    public class UCBaseIcon : XBehaviour
    {
        public UCBaseImage Background;
        public UCBaseImage Icon;
        public UCBaseImage LockIcon;
        public UCBaseImage GreyIcon;
        public UCBaseImage Cover;

        public void SetActiveIcon(bool value)
        {
            if (Icon != null)
            {
                Icon.SetActive(value);
            }
        }

        public void SetActiveGreyIcon(bool value)
        {
            if (GreyIcon != null)
            {
                GreyIcon.SetActive(value);
            }
        }
    }
}
