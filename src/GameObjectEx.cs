/*
 * Creates an empty GameObject under a parent, at the parent's origin with unit local scale.
 */
using UnityEngine;

namespace ObmeRix
{
    public static class GameObjectEx
    {
        public static GameObject CreateGameObject(Transform parent)
        {
            return CreateGameObject("GameObject", parent);
        }

        public static GameObject CreateGameObject(string gameObjectName, Transform parent)
        {
            GameObject gameObject = new GameObject(gameObjectName);

            // SetParent keeps the world position, so the local values are reset after it; rotation
            // is left as is, and a null parent leaves the object at the scene root.
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;

            return gameObject;
        }
    }
}
