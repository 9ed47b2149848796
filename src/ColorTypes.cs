namespace ObmeRix {

    /// <summary>
    /// Backed by a byte. Renderer, Blend, Emission and Text match the prefixes used in ColorNames.
    /// WeaponEmission has no prefix group there.
    /// </summary>
    public enum ColorTypes : byte {
        None = 0,
        Renderer,       // 스프라이트 렌더러
        Blend,          // 큰 블렌드
        Emission,
        WeaponEmission,
        Text,
    }
}
