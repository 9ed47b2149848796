/*
 * Declares the blink contract; ChangeBlink picks the blink by a BlinkNames value.
 */
namespace ObmeRix
{
    public interface IBlinkSystem
    {
        bool TryBlink();
        void StartBlink();
        void ChangeBlink(BlinkNames blinkName);
    }
}
