/*
 * Declares four wave calls, none taking arguments or returning a value.
 */
namespace ObmeRix
{
    public interface IWave
    {
        void StartWave();
        void EndWave();
        void StopWave();
        void ClearWave();
    }
}
