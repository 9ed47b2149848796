/*
 * Keeps a list of UCCoreItem entries in step with the core keys in GameApp.data.core, spawning one
 * pooled "UCCoreItem" prefab under the grid for each key. Items are added on start and on every
 * enable, skipping keys already listed, and all of them are despawned on disable, so each showing
 * of the view rebuilds the list. OnMove uses the base class's m_selectedIndex to select the
 * matching item, deselect the rest and move the shared description panel onto the selected item's
 * DescPoint. SetInputBlock clears every highlight while input is blocked and hides or shows the
 * panel.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UCCoreItemScrollView : UCBaseScrollView
	{
		/// <summary>
		/// List order is the order of adding. The list index is what OnMove compares with
		/// m_selectedIndex.
		/// </summary>
		public List<UCCoreItem> MyCoreItems = new List<UCCoreItem>();

		public UCCoreItemDesc   CoreItemDesc;

        #region Main

        protected override void OnStart()
		{
			base.OnStart();
            this.Initialize();
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
			// Both start and enable call Initialize; the ContainsKey check keeps the second call
			// from adding duplicates.
			this.Initialize();
        }

        protected override void OnDisabled()
		{
            base.OnDisabled();
			this.Clear();
        }

        protected void Initialize()
		{
			// The panel starts hidden. Only SetInputBlock shows it again, and only when there is
			// at least one item.
			SetActiveDesc(false);

            // Without game data no items are added, so after a disable the list stays empty.
            if (GameApp.data == null) { return; }

			int[] CoreKeys = GameApp.data.core.CoreKeys;
			if (CoreKeys != null)
			{
                for (int i = 0; i < CoreKeys.Length; i++)
                {
					if (!ContainsKey(CoreKeys[i]))
					{
						Add(CoreKeys[i]);
					}
				}
			}
        }

        #endregion Main

        #region Override

        public override void SetInputBlock(bool value)
        {
			base.SetInputBlock(value);
			
			// While blocked, every item drops its highlight and returns to the plain level format.
			if (this.InputBlock)
			{
                for (int i = 0; i < MyCoreItems.Count; i++)
                {
					MyCoreItems[i].Deselect();
				}
			}

			// With items, panel visibility is the inverse of the flag. With an empty list the
			// panel is left as it was.
			if (MyCoreItems.Count > 0)
			{
				SetActiveDesc(!value);
			}
        }

		protected override void OnMove()
		{
            for (int i = 0; i < MyCoreItems.Count; i++)
            {
                // Example: m_selectedIndex 2 with four items selects item 2 and deselects items 0,
                // 1 and 3. An index outside the list deselects every item and leaves the panel
                // unchanged.
                if (m_selectedIndex == i)
                {
                    MyCoreItems[i].Select();

					if (CoreItemDesc != null)
					{
                        CoreItemDesc.Setup(MyCoreItems[i].CoreName);
                        // Moves the shared panel onto the selected item's anchor point so it
                        // appears beside that entry.
                        CoreItemDesc.position = MyCoreItems[i].DescPoint.position;
                    }
                }
                else
                {
                    MyCoreItems[i].Deselect();
                }
            }
        }

        #endregion Override

        public void SelectFirstItem()
        {
            // Re-applies the selection for the current m_selectedIndex without changing it.
            OnMove();
        }

        #region Item Desc

        public void SetActiveDesc(bool value)
        {
			if (this.CoreItemDesc != null)
            {
                this.CoreItemDesc.SetActive(value);
            }
        }

        #endregion Item Desc

        #region MyCoreItems

        public bool ContainsKey(int coreTID)
		{
            if (MyCoreItems == null || MyCoreItems.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < MyCoreItems.Count; i++)
            {
                // Items are matched by the int value of their CoreName, which is the same form as
                // the keys in CoreKeys.
                if (MyCoreItems[i].CoreName.Enum32ToInt<CoreNames>() == coreTID)
                {
                    return true;
                }
            }
            return false;
        }

        public void Add(int coreTID)
        {
            var coreName = coreTID.IntToEnum32<CoreNames>();
            string path = "UCCoreItem";
			if (!string.IsNullOrEmpty(path))
			{
                var item = ResourceManager.SpawnPrefab<UCCoreItem>(path, this.Grid.transform);
                if (item != null)
                {
                    item.transform.localScale = Vector3.one;
                    // The list count before adding is passed as the index, then the item starts
                    // deselected, so only OnMove highlights anything.
                    item.Setup(MyCoreItems.Count, coreName);
                    item.Deselect();
                    MyCoreItems.Add(item);
                }
            }
        }


        public void Remove(CoreNames coreName)
        {
            this.Remove(coreName.Enum32ToInt<CoreNames>());
        }

        public void Remove(int coreTID)
        {
            for (int i = 0; i < MyCoreItems.Count; i++)
            {
                if (MyCoreItems[i].CoreName.Enum32ToInt<CoreNames>() == coreTID)
                {
                    ResourceManager.Despawn(MyCoreItems[i].gameObject);
                    // Only the first match is removed. Later items shift down by one, so the same
                    // m_selectedIndex may now refer to a different item.
                    MyCoreItems.RemoveAt(i);
                    break;
                }
            }
        }



        public UCCoreItem Find(int coreTID)
		{
			if (MyCoreItems == null || MyCoreItems.Count == 0)
			{
				return null;
			}

			for (int i = 0; i < MyCoreItems.Count; i++)
			{
				if (MyCoreItems[i].CoreName.Enum32ToInt<CoreNames>() == coreTID)
				{
					return MyCoreItems[i];
				}
			}
			return null;
		}

		public void Clear()
		{
			if (MyCoreItems == null || MyCoreItems.Count == 0)
			{
				return;
			}
			for (int i = 0; i < MyCoreItems.Count; i++)
			{
                // Each item goes back to the pool before the list is emptied, so no despawned
                // object is left in MyCoreItems.
                ResourceManager.Despawn(MyCoreItems[i].gameObject);
            }

			MyCoreItems.Clear();
		}

		#endregion MyCoreItems
	}
}
