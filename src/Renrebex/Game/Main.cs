/*
 * Holds the shared NativeInterface in a static property and keeps this object alive across scene
 * loads.
 */
using Renrebex.Sdk;
using QuadaTix.Framework;
using UnityEngine;

namespace Renrebex.Game
{
    public class Main : MonoBehaviour
    {
        public static NativeInterface NativeInterface { get; set; }
        
        private void Awake()
        {
            DebugPrint.Print("MainController Awake");
            DontDestroyOnLoad(this);
        }
    }
}
