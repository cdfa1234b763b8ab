/*
 * Base class for MonoBehaviour singletons that survive scene loads. The first instance to wake is
 * kept and marked DontDestroyOnLoad. Any later instance destroys its own GameObject.
 */
using UnityEngine;

namespace ZenleRix
{
    public abstract class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
    {
        public static T instance;

        protected PersistentSingleton<T> InstanceCheck(PersistentSingleton<T> instanceCheck)
        {
            // A duplicate destroys itself immediately and returns the existing instance, so the
            // static field stays unchanged.
            if (instanceCheck != null && instanceCheck != this)
            {
                DestroyImmediate(gameObject);
                return instanceCheck;
            }
            DontDestroyOnLoad(gameObject);
            return this;
        }

        protected virtual void Awake()
        {
            instance = InstanceCheck(instance) as T;
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the field. Destroying a duplicate leaves it
            // alone.
            if (instance == this)
                instance = null;
        }
    }
}
