/*
 * Stage categories numbered 1 to 8, separating outgame and ingame shops, ingame stages and bosses,
 * cinematics and tutorials.
 */
namespace ObmeRix
{
    public enum StageTypes
    {
        None = 0,

        Dev = 1,
        OutgameShop = 2,
        OutgameWeapon = 3,
        IngameShop = 4,
        IngameStage = 5,
        IngameStageBoss = 6,
        Cinematic = 7,
        Tutorial = 8,
    }
}
