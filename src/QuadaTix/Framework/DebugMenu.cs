using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaTix.Framework
{
    public static class DebugMenu
    {
        static GameObject root;

        public static void AddDebugButton(string label, Action action)
        {
            if (!root)
            {
                root = new GameObject("DebugMenu");
                // The buttons are added once at start, so the menu outlives scene loads.
                GameObject.DontDestroyOnLoad(root);
            }
            GameObject button = new GameObject(label);
            button.transform.SetParent(root.transform);
            button.AddComponent<Button>().onClick.AddListener(() => action());
        }
    }
}
