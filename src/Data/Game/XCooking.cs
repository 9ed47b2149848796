/*
 * Holds a CookingTID and its CookingBuffs int array. In default(XCooking) the array is null.
 */
namespace ObmeRix.Data.Game
{
    public struct XCooking
    {
        public int CookingTID;

        public int[] CookingBuffs;
    }
}
