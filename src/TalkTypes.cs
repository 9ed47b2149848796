/*
 * Chooses between TalkBox and SpeechBubble, numbered explicitly as 0 and 1.
 */
namespace ObmeRix
{
    public enum TalkTypes
    {
        TalkBox = 0,
        SpeechBubble = 1,
    }
}
