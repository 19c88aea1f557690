using System.Collections.Generic;
using UnityEngine;

namespace QuadaTix.Framework
{
    public class LayerManager
    {
        readonly Dictionary<Layer, LayerEntry> entries = new Dictionary<Layer, LayerEntry>();

        public LayerEntry GetLayerEntry(Layer layer)
        {
            return entries[layer];
        }

        // A layer's root holds its View; its child "Container" is what is shown and hidden.
        public void Register(Layer layer, GameObject root)
        {
            entries[layer] = new LayerEntry { Root = root, GameObject = root.transform.Find("Container").gameObject };
        }
    }
}
