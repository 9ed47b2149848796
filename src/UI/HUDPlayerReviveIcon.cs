/*
 * Holds the mask image and the icon image for the revive icon, with no behaviour of its own.
 */
namespace ObmeRix.UI {
    public class HUDPlayerReviveIcon : XBehaviour {
        public UCBaseImage Mask;
        public UCBaseImage Icon;
    }
}
