/*
 * Core categories with explicit values, None at 0 through Duo at 6.
 */
namespace ObmeRix {

    public enum CoreTypes {
        None = 0,
        Electric = 1,
        Ignition = 2,
        Frozen = 3,
        Wind = 4,
        Toughness = 5, // 방어 특수 코어
        Duo = 6,
    }
}
