using UnityEngine;

namespace Talmeria.Up {
    /// <summary>
    /// One instance of T for the whole game: found in the scene or made on first use, kept across
    /// scene loads. A second T destroys itself (the component only, since several managers can
    /// share one object).
    /// </summary>
    public class Singleton<T> : UpBehaviour where T : UpBehaviour {
        protected static T instance_;

        public static T Instance {
            get {
                Create();
                return instance_;
            }
        }

        /// <summary>
        /// True while the instance exists (a destroyed one counts as none).
        /// </summary>
        public static bool CheckInstance() {
            return null != instance_;
        }

        /// <summary>
        /// Makes the instance if there is none yet: the one in the scene, else a new object
        /// named after T.
        /// </summary>
        public static void Create() {
            if (null != instance_) {
                return;
            }

            instance_ = FindObjectOfType<T>();
            if (null == instance_) {
                // AddComponent runs Awake, which already sets instance_.
                instance_ = new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }

        protected virtual void Awake() {
            if (null == instance_) {
                instance_ = this as T;
            }
            else if (this != instance_) {
                Destroy(this);
                return;
            }

            DontDestroyOnLoad(gameObject);
        }
    }
}           // end of namespace
