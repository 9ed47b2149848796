using System;
using System.Collections.Generic;

namespace Lean.Pool
{
	/// <summary>This class handles the spawning and despawning of pooled class references.</summary>
	public static class LeanClassPool<T>
		where T : class
	{
		/// <summary>
		/// Takes the most recently despawned instance from the end of the list. Returns null when
		/// the cache is empty, so the caller must create one.
		/// </summary>
		public static T Spawn()
		{
			var count = cache.Count;

			if (count > 0)
			{
				var index    = count - 1;
				var instance = cache[index];

				cache.RemoveAt(index);

				return instance;
			}

			return null;
		}

		/// <summary>This allows you to spawn a cached class and call the onSpawn method on it.</summary>
		public static T Spawn(System.Action<T> onSpawn)
		{
			var instance = default(T);

			TrySpawn(onSpawn, ref instance);

			return instance;
		}

		/// <summary>
		/// onSpawn runs only when an instance was taken. On an empty cache, instance is left
		/// unchanged and false is returned.
		/// </summary>
		public static bool TrySpawn(System.Action<T> onSpawn, ref T instance)
		{
			var count = cache.Count;
			
			if (count > 0)
			{
				var index = count - 1;

				instance = cache[index];

				cache.RemoveAt(index);

				onSpawn.Invoke(instance);

				return true;
			}
			
			return false;
		}

		public static T Spawn(System.Predicate<T> match)
		{
			var instance = default(T);

			TrySpawn(match, ref instance);

			return instance;
		}

		/// <summary>This allows you to pick a specific cached class based on a predicate.</summary>
		public static bool TrySpawn(System.Predicate<T> match, ref T instance)
		{
			// Takes the first match in cache order, not the newest. Removing from the middle
			// shifts the later entries.
			var index = cache.FindIndex(match);

			if (index >= 0)
			{
				instance = cache[index];

				cache.RemoveAt(index);

				return true;
			}

			return false;
		}

		public static T Spawn(System.Predicate<T> match, System.Action<T> onSpawn)
		{
			var instance = default(T);

			TrySpawn(match, onSpawn, ref instance);

			return instance;
		}

		/// <summary>This allows you to pick a specific cached class based on a predicate.</summary>
		public static bool TrySpawn(System.Predicate<T> match, System.Action<T> onSpawn, ref T instance)
		{
			var index = cache.FindIndex(match);

			if (index >= 0)
			{
				instance = cache[index];

				cache.RemoveAt(index);

				onSpawn.Invoke(instance);

				return true;
			}

			return false;
		}

		/// <summary>This method despawns the passed class, adding it back onto the cache. You should ONLY despawn a class that was spawned using the Spawn methods!</summary>
		public static void Despawn(T instance)
		{
			// Null is ignored. Duplicates are not checked, so an instance despawned twice can be
			// handed out twice.
			if (instance != null)
			{
				cache.Add(instance);
			}
		}

		public static void Despawn(T instance, System.Action<T> onDespawn)
		{
			if (instance != null)
			{
				// onDespawn runs before caching; if it throws, the instance is not cached.
				onDespawn.Invoke(instance); cache.Add(instance);
			}
		}

		/// <summary>
		/// One static list per T, shared by every caller of that type.
		/// </summary>
		private static List<T> cache = new List<T>();
	}
}
