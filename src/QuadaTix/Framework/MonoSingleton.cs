using UnityEngine;

namespace QuadaTix.Framework
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance tests false, so the live one is found again.
                if (!instance)
                    instance = FindObjectOfType<T>(true);
                return instance;
            }
        }
    }
}
