namespace ObmeRix
{
    /// <summary>
    /// 착용 해제(파괴) 된 무기
    /// </summary>
    public enum NoWeaponTypes
    {
        /// <summary>
        /// No explicit values are given, so declaration order sets the numbers 0 to 3. HaveWeapon
        /// is 0 and is the default. Reordering these entries changes the stored values.
        /// </summary>
        HaveWeapon,         // 무기 있음
        NoMainWeapon,       // 메인 무기 없음
        /// <summary>
        /// This is a separate state from NoMainWeapon, for the Esperanza main weapon.
        /// </summary>
        NoEsperanzaMainWeapon, // 에스페란자 메인 무기 없음
        NoAllWeapon,        // 무기 전부 없음
    }
}
