using ObmeRix;

using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Base class to derive from if singleton behaviour is wanted.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                // OnApplicationQuit sets this flag. From then on, Instance returns null
                // for this T for the rest of the session.
                if (applicationIsQuitting)
                {
                    Debug.LogWarningFormat(
                        "[Singleton] Instance {0} 이미 삭제되었거나 어플리케이션이 종료되었습니다. 다시 생성할 수 없으므로 null을 반환합니다.",
                        typeof(T));

                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // An instance placed in the scene takes priority. Inactive objects are not
                        // found, so one of those leads to a new object being created.
                        _instance = (T)FindObjectOfType(typeof(T));

                        // With duplicates, the first one found is kept and no new object is
                        // created.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogWarningFormat(
                                "[Singleton] Instance (type:{0}) 오직 하나의 싱글톤만 사용 가능합니다. 씬을 다시 열어서 이 문제를 해결하세요.",
                                    typeof(T));

                            return _instance;
                        }

                        CreateInstance();
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Does not search the scene, and does nothing if an instance is already held.
        /// </summary>
        public static void CreateInstance()
        {
            if (_instance == null)
            {
                GameObject singleton = new GameObject();
                _instance = singleton.AddComponent<T>();
                singleton.name = "(singleton) " + typeof(T).ToString();

                // Only a created object survives scene loads. One found in the scene does not.
                DontDestroyOnLoad(singleton);
            }
        }

        private static T _instance;

        private static readonly object _lock = new object();

        private static bool applicationIsQuitting = false;

        /// <summary>
        /// Overrides must call base, or the held instance is never released.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        private void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }
    }
}
