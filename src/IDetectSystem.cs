/*
 * Declares five detection members; only CheckActive returns a value, a bool.
 */
namespace ObmeRix
{
    public interface IDetectSystem
    {
        bool CheckActive();
        void InitializeAttack();
        void ResetValues();
        void DoDetect();
        void Lock();
    }
}
