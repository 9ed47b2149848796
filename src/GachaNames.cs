/*
 * Gacha identifiers with explicit values from None at 0 to Django3 at 14; GearPrinter and its
 * three suffixed variants occupy 6 through 9.
 */
namespace ObmeRix {

    public enum GachaNames {
        None = 0,
        Core = 1,
        Gear1 = 2,
        Gear2 = 3,
        Multiple1 = 4,
        Multiple2 = 5,
        GearPrinter = 6,
        GearPrinter_1 = 7,
        GearPrinter_2 = 8,
        GearPrinter_3 = 9,
        Sophia = 10,
        Honk = 11,
        Django1 = 12,
        Django2 = 13,
        Django3 = 14,
    }
}
