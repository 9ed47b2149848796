// Small working replacement for Lean Pool's LeanPool (Lean.Pool), written from the game's calls (ResourceManager).
// Spawn reuses a despawned clone of the prefab, or Instantiates one; Despawn deactivates the clone and keeps it for
// the next Spawn of that prefab, right away or after a delay counted down by a MonoBehaviour on a hidden GameObject.
// The IPoolable components (src/Lean/Pool/IPoolable.cs) of the clone hear OnSpawn and OnDespawn.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
	public static class LeanPool
	{
		// Despawned clones of each prefab, ready for reuse.
		private static readonly Dictionary<GameObject, List<GameObject>> s_despawned = new Dictionary<GameObject, List<GameObject>>();

		// Spawned clone -> its prefab.
		private static readonly Dictionary<GameObject, GameObject> s_links = new Dictionary<GameObject, GameObject>();

		// Every clone now waiting in s_despawned.
		private static readonly HashSet<GameObject> s_despawnedSet = new HashSet<GameObject>();

		private static LeanPoolDelays s_delays;

		/// <summary>
		/// A clone of prefab under parent: with worldPosition, position and rotation are in world space, otherwise
		/// local to parent.
		/// </summary>
		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, bool worldPosition)
		{
			if (prefab == null)
			{
				Debug.LogError("Attempting to spawn a null prefab.");
				return null;
			}

			GameObject clone = TakeDespawned(prefab);
			if (clone == null)
			{
				clone = Object.Instantiate(prefab, position, rotation, parent);
			}
			else
			{
				clone.transform.SetParent(parent, false);
			}

			if (worldPosition || parent == null)
			{
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			else
			{
				clone.transform.localPosition = position;
				clone.transform.localRotation = rotation;
			}

			clone.SetActive(true);
			s_links[clone] = prefab;

			IPoolable[] poolables = clone.GetComponentsInChildren<IPoolable>();
			for (int i = 0; i < poolables.Length; i++)
			{
				poolables[i].OnSpawn();
			}
			return clone;
		}

		/// <summary>
		/// Deactivates a spawned clone (after delay seconds when delay is above 0) and keeps it for reuse. A clone
		/// already despawned is left as it is; an object the pool did not spawn is destroyed instead.
		/// </summary>
		public static void Despawn(GameObject clone, float delay)
		{
			if (clone == null)
			{
				return;
			}

			if (delay > 0f)
			{
				if (s_delays == null)
				{
					var go = new GameObject("[LeanPool]");
					go.hideFlags = HideFlags.HideAndDontSave;
					Object.DontDestroyOnLoad(go);
					s_delays = go.AddComponent<LeanPoolDelays>();
				}
				s_delays.Add(clone, delay);
				return;
			}

			if (s_despawnedSet.Contains(clone))
			{
				return;
			}

			GameObject prefab;
			if (!s_links.TryGetValue(clone, out prefab))
			{
				Debug.LogWarning("Despawning " + clone.name + ", which was not spawned from a pool: destroying it.");
				Object.Destroy(clone);
				return;
			}
			s_links.Remove(clone);

			IPoolable[] poolables = clone.GetComponentsInChildren<IPoolable>();
			for (int i = 0; i < poolables.Length; i++)
			{
				poolables[i].OnDespawn();
			}

			clone.SetActive(false);

			List<GameObject> list;
			if (!s_despawned.TryGetValue(prefab, out list))
			{
				list = new List<GameObject>();
				s_despawned.Add(prefab, list);
			}
			list.Add(clone);
			s_despawnedSet.Add(clone);
		}

		private static GameObject TakeDespawned(GameObject prefab)
		{
			List<GameObject> list;
			if (!s_despawned.TryGetValue(prefab, out list))
			{
				return null;
			}

			// Clones destroyed while despawned (with their parent, or a scene change) are dropped.
			while (list.Count > 0)
			{
				GameObject clone = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				s_despawnedSet.Remove(clone);
				if (clone != null)
				{
					return clone;
				}
			}
			return null;
		}
	}

	/// <summary>Counts down delayed despawns each frame (game time) and despawns each clone when its time is up.</summary>
	internal class LeanPoolDelays : MonoBehaviour
	{
		private class Entry
		{
			public GameObject Clone;
			public float Life;
		}

		private readonly List<Entry> m_entries = new List<Entry>();

		public void Add(GameObject clone, float delay)
		{
			m_entries.Add(new Entry { Clone = clone, Life = delay });
		}

		private void Update()
		{
			for (int i = m_entries.Count - 1; i >= 0; i--)
			{
				Entry entry = m_entries[i];
				entry.Life -= Time.deltaTime;
				if (entry.Life <= 0f)
				{
					m_entries.RemoveAt(i);
					LeanPool.Despawn(entry.Clone, 0f);
				}
			}
		}
	}
}
