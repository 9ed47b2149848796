/*
 * Shows the last two decimal digits of a number with two sprites from the ui_pixel_font texture.
 * The red sprite names are used when isContains is false.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public class NumberRenderer : XBehaviour {

        public SpriteRenderer Renderer10;
        public SpriteRenderer Renderer1;

        public void Setup(int number, bool isContains) {
            // For example, 47 gives value1 = 7 and value10 = (47 - 7) / 10 = 4. For 123 the result
            // is 3 and 2, because the hundreds are dropped. A zero tens digit, as in 5, hides
            // Renderer10 and leaves its sprite unchanged.
            int value1 = number % 10;
            int value10 = ((number % 100) - value1) / 10;

            Renderer10.gameObject.SetActive(0 != value10);
            var textureName = PathManager.FindImagePath("ui_pixel_font");

            if (isContains) {
                Renderer1.sprite = ResourceManager.LoadSpriteInTexture(textureName, value1.ToPriceSpriteName());
                if (0 != value10) {
                    Renderer10.sprite = ResourceManager.LoadSpriteInTexture(textureName, value10.ToPriceSpriteName());
                }
            }
            else {
                Renderer1.sprite = ResourceManager.LoadSpriteInTexture(textureName, value1.ToPriceSpriteNameRed());
                if (0 != value10) {
                    Renderer10.sprite = ResourceManager.LoadSpriteInTexture(textureName, value10.ToPriceSpriteNameRed());
                }
            }
        }

    }
}
