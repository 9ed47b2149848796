namespace ObmeRix
{
    public enum StatModType
    {
        None = 0,

        /// <summary>
        /// Add puts the value on top of the base. Mult multiplies by it. Use marks a consumable
        /// that is spent when its effect triggers.
        /// </summary>
        Add,      // base + value	
        Mult,     // value 가 곱해진다.
        Use,      // 효과가 발동되는(ex: 조건부스킬효과)이 있으므로 사용아이템은 소비
    }
}
