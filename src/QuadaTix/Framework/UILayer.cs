/*
 * Inspector pairing of a Layer with its root object, registered by UIManager.
 */
using System;
using UnityEngine;

namespace QuadaTix.Framework
{
    [Serializable]
    public class UILayer
    {
        public Layer Layer;
        public GameObject Root;
    }
}
