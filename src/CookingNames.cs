/*
 * Dish names with implicit values: None is 0, and each member counts up by one, so PineapplePizza
 * is 1 and LobsterDish is 21. Inserting a member mid-list shifts every later value.
 */
namespace ObmeRix {

    public enum CookingNames {
        None = 0,
        PineapplePizza,
        ChocolateCookies,
        SparklingWater,
        ProteinBar,
        OldTunaCan,
        MansOnigiri,
        DeluxeBurger,
        Hotdog,
        DimSum,
        FishAndChips,
        PinkDonut,
        TurkeyDish,
        TomahawkSteak,
        SmokedBarbecue,
        ChefsSalad,
        ChocolateCake,
        JembasBread,
        FreshBean,
        SmokedSalmon,
        StrawberryGateau,
        LobsterDish,
    }
}
