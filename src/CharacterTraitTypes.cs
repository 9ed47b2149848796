namespace ObmeRix {

    /// <summary>
    /// Each value has a matching TextPassiveType colour in ColorNames, declared in the same order:
    /// Attack, Defense, Tech, Assist.
    /// </summary>
    public enum CharacterTraitTypes {
        None = 0,
        Attack = 1, // 공격형
        Defense = 2, // 방어형
        Tech = 3, // 테크형
        Assist = 4, // 보조형
    }
}
