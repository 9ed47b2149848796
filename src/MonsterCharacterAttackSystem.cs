namespace ObmeRix
{
    /// <summary>
    /// 몬스터 캐릭터 공격 시스템 입니다.
    /// </summary>
    public class MonsterCharacterAttackSystem : AttackSystem
    {
        /// <summary>
        /// 공격하는 데 참조될 엔티티들입니다.
        /// </summary>
        public AttackEntity[] entities;

        /// <summary>
        ///  현재 공격의 이벤트 인덱스
        /// </summary>
        protected int m_currentIndex => WeaponAttackOrder.current;
    }
}
