using UnityEngine;

namespace JellyTools.Utils
{
    /// <summary>
    /// Scene component reachable through instance while it lives; subclasses set up in
    /// InternalInit and tear down in InternalOnDestroy.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        public static T instance;

        private void Awake()
        {
            instance = (T)this;
            InternalInit();
        }

        private void OnDestroy()
        {
            InternalOnDestroy();
            if (instance == this)
            {
                instance = null;
            }
        }

        protected virtual void InternalInit()
        {
        }

        protected virtual void InternalOnDestroy()
        {
        }
    }
}
