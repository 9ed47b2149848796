/*
 * Keeps one drone attached to an owning character and swaps it as the player's selection changes.
 * On spawn it adopts a drone that CharacterManager already knows about, or else creates one from
 * the saved current-drone id. Global select and deselect events carry a template id (TID) and
 * replace or remove the drone held in MyDrone. The event handlers are hooked up and released
 * through the XBehaviour register and unregister overrides.
 */
using UnityEngine;

namespace ObmeRix
{
    public class DroneSystem : XBehaviour
    {
        /// <summary>
        /// Passed to every drone this component adopts or spawns, through SetOwner.
        /// </summary>
        public Character Owner;
        public Drone MyDrone;

        #region XBehaviour

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<int>.Register(GlobalEventType.PLAYER_CHARACTER_DRONE_SELECTED, OnDroneSelected);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_CHARACTER_DRONE_DESELECTED, OnDroneDeselected);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CHARACTER_DRONE_SELECTED, OnDroneSelected);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CHARACTER_DRONE_DESELECTED, OnDroneDeselected);
        }

        /// <summary>
        /// Adopting an existing drone comes first, so a drone that is already present is reused
        /// instead of a second one being created.
        /// </summary>
        public void OnSpawn()
        {
            Character character = CharacterManager.Instance.FindDrone();
            if (character != null)
            {
                CallMyDrone(character);
            }
            else
            {
                SpawnMyDrone();
            }
        }

        public void OnDie()
        {
        }

        public void OnDespawn()
        {
        }

        /// <summary>
        /// A character that is not a Drone is ignored and leaves MyDrone as it was. Otherwise its
        /// TID is added to the drone data if missing, so the adopted drone counts as owned.
        /// </summary>
        public void CallMyDrone(Character character)
        {
            if (character is Drone)
            {
                MyDrone = character as Drone;

                if (!GameApp.data.drone.ContainsKey(MyDrone.TID))
                {
                    GameApp.data.drone.Add(MyDrone.TID);
                }

                MyDrone.SetOwner(Owner);
            }
        }

        protected void SpawnMyDrone()
        {
            // Zero means no drone is chosen, so nothing spawns and MyDrone keeps its value.
            if (GameApp.data.drone.CurrentDrone == 0)
            {
                return;
            }
            // The stored id becomes a CharacterNames value, and that value's name is used as the
            // prefab name passed to ResourceManager.
            CharacterNames characterName = BitConvert.IntToEnum32<CharacterNames>(GameApp.data.drone.CurrentDrone);
            string prefabName = characterName.ToString();
            if (!string.IsNullOrEmpty(prefabName))
            {
                MyDrone = ResourceManager.SpawnPrefab<Drone>(prefabName, transform.position);
                MyDrone.SetOwner(Owner);
            }
        }

        #endregion XBehaviour

        /// <summary>
        /// The event TID is only compared with the current drone. The replacement is spawned from
        /// GameApp.data.drone.CurrentDrone, not from the tid argument. If the TIDs match, the
        /// current drone stays.
        /// </summary>
        protected void OnDroneSelected(int tid)
        {
            if (MyDrone != null)
            {
                if (MyDrone.TID != tid)
                {
                    MyDrone.Despawn();
                    SpawnMyDrone();
                }
            }
            else
            {
                SpawnMyDrone();
            }
        }

        /// <summary>
        /// Only a drone whose TID matches is despawned and cleared; any other TID leaves MyDrone in
        /// place.
        /// </summary>
        protected void OnDroneDeselected(int tid)
        {
            if (MyDrone == null)
            {
                return;
            }

            if (MyDrone.TID == tid)
            {
                MyDrone.Despawn();
                MyDrone = null;
            }
        }
    }
}
