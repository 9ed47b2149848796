/*
 * Speaker identifiers with explicit values 1 to 27 and no gaps, with None as 0. Because each value
 * is fixed, members can be reordered without changing any number, but a new speaker needs the next
 * free value, 28.
 */
namespace ObmeRix
{
    public enum SpeakerNames
    {
        None = 0,

        Kill = 1,
        Darcy = 2,
        Jenny = 3,
        Jett = 4,
        McGree = 5,
        Ratmotan = 6,
        Electra = 7,
        Panus = 8,
        Uranos = 9,
        Drone = 10,
        Doctor = 11,
        SuperiorSolider = 12,
        SubordinateSolider = 13,
        Armstrong = 14,
        Hank = 15,
        Haley = 16,
        Honk = 17,
        Sophia = 18,
        Rio = 19,
        Jack = 20,
        Reporter = 21,
        UncleMax = 22,
        Angela = 23,
        Django = 24,
        EO = 25,
        BluePrint = 26,
        Researcher = 27,
    }
}
