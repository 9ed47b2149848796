/*
 * Keeps the owning PlayerCharacter's buffs in step with cooking. Initialize adds each buff ID
 * listed in the cooking data, and while the global events are registered they add or remove single
 * buff IDs. Adding an ID that is already present levels up that buff instead of adding it again.
 */
namespace ObmeRix
{
    /// <summary>
    /// 캐릭터의 요리를 관리하는 클래스
    /// </summary>
    public class CookingSystem : XBehaviour
    {
        /// <summary>
        /// 캐릭터의 주인
        /// </summary>
        public PlayerCharacter Owner;

        protected override void OnInit()
        {
            base.OnInit();

            // An Owner assigned beforehand is kept; otherwise the nearest parent PlayerCharacter
            // is used. AddBuff and RemoveBuff dereference Owner, so it must be found.
            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<PlayerCharacter>();
            }
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<int>.Register(GlobalEventType.PLAYER_COOKING_ADDED, OnPlayerCookingAdded);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_COOKING_REMOVED, OnPlayerCookingRemoved);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_COOKING_ADDED, OnPlayerCookingAdded);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_COOKING_REMOVED, OnPlayerCookingRemoved);
        }

        private void OnPlayerCookingAdded(int buffTID)
        {
            AddBuff(buffTID);
        }

        private void OnPlayerCookingRemoved(int buffTID)
        {
            RemoveBuff(buffTID);
        }

        public void Initialize()
        {
            for (int i = 0; i < GameApp.data.cooking.CookingBuffs.Count; i++)
            {
                AddBuff(GameApp.data.cooking.CookingBuffs[i]);
            }
        }

        private void AddBuff(int buffTID)
        {
            // A new ID is added with the arguments 1 and 1. A duplicate ID, including one listed
            // twice in CookingBuffs, is levelled up instead.
            if (!Owner.buffSystem.ContainsKey(buffTID))
            {
                Owner.buffSystem.Add(buffTID, 1, 1);
            }
            else
            {
                Owner.buffSystem.LevelUp(buffTID);
            }
        }

        private void RemoveBuff(int buffTID)
        {
            // Removing an ID that is not present does nothing.
            if (Owner.buffSystem.ContainsKey(buffTID))
            {
                Owner.buffSystem.Remove(buffTID);
            }
        }
    }
}
