/*
 * A layer's objects; GetView reads the View from Root, null when absent.
 */
using UnityEngine;

namespace QuadaTix.Framework
{
    public class LayerEntry
    {
        public GameObject Root;
        public GameObject GameObject;

        public T GetView<T>() where T : View
        {
            return Root.GetComponent<T>();
        }
    }
}
