/*
 * Detection area shapes; Box's value 3 equals Arc and Circle's bits combined.
 */
namespace ObmeRix {
    public enum DetectAreaTypes {
        None    = 0,
        Arc     = 1 << 0,
        Circle  = 1 << 1,
        Box     = 3,
    }
}
