using UnityEngine;

namespace QuadaTix.Framework
{
    public class LayerScaler : MonoSingleton<LayerScaler>
    {
        public RectTransform LayersRoot;
        public float BannerHeight = 150f;

        // With the banner up the layers leave its height free at the bottom.
        public void SetEnabled(bool on)
        {
            LayersRoot.offsetMin = new Vector2(LayersRoot.offsetMin.x, on ? BannerHeight : 0f);
        }
    }
}
