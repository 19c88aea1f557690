/*
 * Shows and hides UI layers and swaps the menu and in-game environments. Awake registers each
 * configured layer with LayerManager; Switch then looks up the layer's entry, toggles its
 * GameObject and calls the View's onShow, onHide or onRefresh, either at once or after a delay.
 * Entering the in-game environment also swaps the Main layer for Ingame and sets the status to
 * Game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuadaTix.Framework
{
    public class UIManager : MonoSingleton<UIManager>
    {
        public List<UILayer> Layers;
        public GameObject DefaultEnvironment;
        public GameObject IngameEnvironment;

        void Awake()
        {
            foreach (UILayer layer in Layers)
                Singleton<LayerManager>.Instance.Register(layer.Layer, layer.Root);
        }

        public void Switch(Layer layer, UIAction action, float delay = 0f)
        {
            // A positive delay waits in scaled time through WaitForSeconds; zero or less applies
            // within the same call.
            if (delay > 0f)
                StartCoroutine(SwitchLater(layer, action, delay));
            else
                Apply(layer, action);
        }

        public void Switch(GameEnvironment environment)
        {
            DefaultEnvironment.SetActive(environment == GameEnvironment.Default);
            IngameEnvironment.SetActive(environment == GameEnvironment.Ingame);
            // Switching back to Default changes only the environment objects; layers and status
            // are left to the caller.
            if (environment == GameEnvironment.Ingame)
            {
                Switch(Layer.Main, UIAction.Hide);
                Switch(Layer.Ingame, UIAction.Show);
                Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Game;
            }
        }

        public GameObject GetEnvironment(GameEnvironment environment)
        {
            return environment == GameEnvironment.Default ? DefaultEnvironment : IngameEnvironment;
        }

        IEnumerator SwitchLater(Layer layer, UIAction action, float delay)
        {
            yield return new WaitForSeconds(delay);
            Apply(layer, action);
        }

        // Some layers (pop-ups) have no View.
        void Apply(Layer layer, UIAction action)
        {
            LayerEntry entry = Singleton<LayerManager>.Instance.GetLayerEntry(layer);
            View view = entry.GetView<View>();
            if (action == UIAction.Show)
            {
                // Showing a layer that is already active refreshes its View instead of calling
                // onShow again.
                if (entry.GameObject.activeSelf)
                {
                    if (view)
                        view.onRefresh();
                    return;
                }
                entry.GameObject.SetActive(true);
                if (view)
                    view.onShow();
            }
            else if (entry.GameObject.activeSelf)
            {
                // Hiding an inactive layer does nothing, so onHide runs at most once per show.
                entry.GameObject.SetActive(false);
                if (view)
                    view.onHide();
            }
        }
    }
}
