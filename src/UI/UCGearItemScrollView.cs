/*
 * Builds and drives a scrolling list of the player's gear items, with one shared detail panel that
 * follows the selection. On start or enable it spawns one item per gear key in the game data,
 * skipping keys already listed. On disable it despawns them all, so the list is rebuilt each time
 * the view is shown. The base scroll view supplies m_selectedIndex as a list position; OnMove
 * highlights that item, deselects the others and moves the detail panel onto it. Blocking input
 * deselects every item and hides the panel.
 */
namespace ObmeRix.UI {
    using System.Collections.Generic;
    using UnityEngine;

    public class UCGearItemScrollView : UCBaseScrollView {
        #region Member
        public Transform ContentPoint;                          // 컨텐츠 포인트

        public List<UCGearItem> MyGearItems;                    // 내 장비들
        public UCGearItemDesc GearItemDesc;                     // 장비 정보
        #endregion Member

        protected override void OnStart() {
            base.OnStart();

            Initialize();
        }

        protected override void OnEnabled() {
            base.OnEnabled();

            Initialize();
        }

        protected override void OnDisabled() {
            base.OnDisabled();

            Clear();
        }

        private void Initialize() {
            // The panel starts hidden even on the early returns below. Only SetInputBlock or an
            // outside caller shows it again.
            SetActiveDesc(false);

            if (GameApp.data == null) {
                return;
            }

            if (MyGearItems == null) {
                MyGearItems = new List<UCGearItem>();
            }

            // A list that already holds items is not rebuilt, so a second call before Clear spawns
            // nothing.
            if (MyGearItems.Count != 0) {
                return;
            }

            int[] keys = GameApp.data.gear.Keys;
            if (keys == null) {
                return;
            }

            int fieldCount = keys.Length;

            for (int i = 0; i < fieldCount; i++) {
                // Duplicate keys in the game data produce only one item; for example, keys {4, 7,
                // 4} spawn items for 4 and 7.
                if (!ContainsKey(keys[i])) {
                    Add(keys[i]);
                }
            }
        }

        public override void SetInputBlock(bool value) {
            base.SetInputBlock(value);

            int count;

            // InputBlock is read after the base call has applied the new value.
            if (InputBlock) {
                if (MyGearItems != null) {
                    count = MyGearItems.Count;
                    for (int i = 0; i < count; i++) {
                        MyGearItems[i].Deselect();
                    }
                }
            }

            // Panel visibility is set to the inverse of the block flag, but only when at least one
            // item exists. An empty list leaves the panel as it was.
            if (0 < MyGearItems.Count) {
                SetActiveDesc(!value);
            }
        }

        protected override void OnMove() {
            if (MyGearItems == null) {
                return;
            }

            int count = MyGearItems.Count;
            for (int i = 0; i < count; i++) {
                if (MyGearItems[i] == null) {
                    continue;
                }

                // Selection matches by list position, not by each item's own index, so after a
                // Remove a given position can hold a different item.
                if (m_selectedIndex == i) {
                    MyGearItems[i].Select();
                    if (GearItemDesc != null) {
                        GearNames gName = MyGearItems[i].GearName;
                        GearItemDesc.Setup(gName);
                        // The panel is moved onto the selected item's position every time the
                        // selection is applied.
                        GearItemDesc.position = MyGearItems[i].position;
                    }
                }
                else {
                    MyGearItems[i].Deselect();
                }
            }
        }

        public void SelectFirstItem() {
            // Re-applies the current selection, which highlights the item at m_selectedIndex (the
            // first one while the index is 0) and fills the panel.
            OnMove();
        }

        public void SetActiveDesc(bool value) {
            if (GearItemDesc != null) {
                GearItemDesc.SetActive(value);
            }
        }

        public bool ContainsKey(int gearTID) {
            if (MyGearItems == null || MyGearItems.Count == 0) {
                return false;
            }

            int count = MyGearItems.Count;

            for (int i = 0; i < count; i++) {
                // Gear ids are compared as the integer value of the GearNames enum.
                if (BitConvert.Enum32ToInt(MyGearItems[i].GearName) == gearTID) {
                    return true;
                }
            }

            return false;
        }

        public void Add(int gearTID) {
            GearNames gearName = BitConvert.IntToEnum32<GearNames>(gearTID);

            string resourceItemName = "UCGearItem";
            if (!string.IsNullOrEmpty(resourceItemName)) {
                var scrollItem = ResourceManager.SpawnPrefab<UCGearItem>(resourceItemName, Grid.transform);
                if (scrollItem != null) {
                    scrollItem.transform.localScale = Vector3.one;
                    // The item's index is the list count at spawn time, i.e. the position it is
                    // about to take. It is not updated when earlier items are removed later.
                    scrollItem.Setup(MyGearItems.Count, gearName);
                    scrollItem.Deselect();
                    MyGearItems.Add(scrollItem);
                }
            }
        }

        public void Remove(GearNames gearName) {
            Remove(BitConvert.Enum32ToInt(gearName));
        }

        public void Remove(int gearTID) {
            int count = MyGearItems.Count;

            for (int i = 0; i < count; i++) {
                // Only the first matching item is despawned. The break also stops the loop before
                // it reads past the shortened list.
                if (BitConvert.Enum32ToInt(MyGearItems[i].GearName) == gearTID) {
                    ResourceManager.Despawn(MyGearItems[i].gameObject);
                    MyGearItems.RemoveAt(i);
                    break;
                }
            }
        }

        public UCGearItem Find(int gearTID) {
            if (MyGearItems == null || MyGearItems.Count == 0) {
                return null;
            }

            int count = MyGearItems.Count;

            for (int i = 0; i < count; i++) {
                if (BitConvert.Enum32ToInt(MyGearItems[i].GearName) == gearTID) {
                    return MyGearItems[i];
                }
            }

            return null;
        }

        public void Clear() {
            if (MyGearItems == null || MyGearItems.Count == 0) {
                return;
            }

            int count = MyGearItems.Count;
            // Every item is despawned first, then the list is emptied in one step.
            for (int i = 0; i < count; i++) {
                ResourceManager.Despawn(MyGearItems[i].gameObject);
            }
            MyGearItems.Clear();
        }
    }
}
