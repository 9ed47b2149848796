/*
 * Byte-backed charge identifiers, with None at 0 and entries 1 through 5.
 */
namespace ObmeRix {

    public enum ChargeNames : byte {
        None = 0,

        ChainsawCharge = 1,
        ChainsawGrinder = 2,

        AxeCharge = 3,

        GunCharge = 4,

        BladeCharge = 5,
    }
}
