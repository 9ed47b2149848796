/*
 * A map object that operates itself when a boss character despawns, listening through a global
 * event registered along with the object's other events. Operating runs the base behaviour and
 * then turns the renderer off.
 */
namespace ObmeRix
{
    public class Throne : MapObject
    {
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // 보스 몬스터
            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DESPAWNED, OnBossCharacterDespawned);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            // 보스 몬스터
            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DESPAWNED, OnBossCharacterDespawned);
        }

        #region 보상 처리
        void OnBossCharacterDespawned(BossCharacter bossCharacter)
        {
            Operate();
        }
        #endregion

        #region 기본 함수
        public override void Operate()
        {
            base.Operate();

            if (m_renderer != null)
            {
                // The renderer is disabled after base.Operate, so the throne disappears from view
                // once operated.
                m_renderer.SetEnabled(false);
            }
        }
        #endregion
    }
}
