/*
 * Base class for MonoBehaviour singletons where the newest instance wins. On Awake, an earlier
 * registered instance has its GameObject destroyed, and the new one takes its place.
 */
using UnityEngine;

namespace ZenleRix
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance;

        protected Singleton<T> InstanceCheck(Singleton<T> instanceCheck)
        {
            if (instanceCheck != null && instanceCheck != this)
            {
                // The log names the type of the instance being destroyed, which is the older one.
                Debug.Log("[Singleton] Destroing duplicate of type: " + instanceCheck.GetType().FullName);
                DestroyImmediate(instanceCheck.gameObject);
            }
            return this;
        }

        protected virtual void Awake()
        {
            instance = InstanceCheck(instance) as T;
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the field, so a destroyed object cannot null out
            // its replacement.
            if (instance == this)
                instance = null;
        }
    }
}
