/*
 * Up is 0 and None is 4, so default(Directions) is Up, not None.
 */
namespace ObmeRix {

    public enum Directions {
        Up,
        Down,
        Left,
        Right,
        None,
    }
}
