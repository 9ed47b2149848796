/*
 * Pairs each of four edges with a use flag and a float limit, plus an overall UseNumericBoundaries
 * flag.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public struct NumericBoundariesSettings
    {
        public bool UseNumericBoundaries;

        public bool UseTopBoundary;
        public float TopBoundary;

        public bool UseBottomBoundary;
        public float BottomBoundary;

        public bool UseLeftBoundary;
        public float LeftBoundary;

        public bool UseRightBoundary;
        public float RightBoundary;
    }
}
