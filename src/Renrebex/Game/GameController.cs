/*
 * Scene controller that shows news images on buttons and forwards news and age-gate queries to the
 * shared native interface. When the native side reports a news image path, the override loads the
 * file into a texture, shows or hides every news button by whether loading worked, and assigns the
 * texture to each news image. The age-gate check returns true in the editor and in non-Vessel
 * builds without asking the native side.
 */
using System.Collections.Generic;
using System.IO;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.Game
{
    public class GameController : SceneController
    {
        private const string Tag = "GameController";
        
        
        [SerializeField] public List<RawImage> NewsImages;

        public GameObject[] newsButtonObject;
        
        
        public void OpenSettings()
        {
        }

        public void OpenNews()
        {
            Main.NativeInterface.News.Show();
        }

        protected override void OnManualNewsReady(string imagePath)
        {
            base.OnManualNewsReady(imagePath);
            
            var texture2d = LoadTexture(imagePath);
            
            // A Texture2D converts to true only when it is non-null, so a missing or undecodable
            // file hides every button.
            for (int i = 0; i < newsButtonObject.Length; i++ ) 
                newsButtonObject[i].SetActive(texture2d);
            
            foreach (var rawImage in NewsImages){
                if (!texture2d)
                {
                    DebugPrint.Print(">>> NO TEXTURE for news button");
                    
                    for (int i = 0; i < newsButtonObject.Length; i++ ) 
                        newsButtonObject[i].SetActive(false);
                    
                    break;
                }
                
                rawImage.texture = texture2d;
            }
            
            DebugPrint.Print("Loaded image from: " + imagePath +", texture: " + texture2d);
        }
        
        private static Texture2D LoadTexture(string filePath)
        {
            // Returns null when the file is absent or LoadImage cannot decode it; the 2x2 size is
            // only a placeholder, because LoadImage resizes the texture to the image.
            if (!File.Exists(filePath))
            {
                DebugPrint.Print("Image doesn't exist: " + filePath);
                return null;
            }

            DebugPrint.Print("Loading image from: " + filePath);
            var pngBytes = File.ReadAllBytes(filePath);
            var tex = new Texture2D(2, 2);
            if (!tex.LoadImage(pngBytes))
                return null;
            return tex;
        }
        
        public bool GetIsAgeGatePassed()
        {
            if (Application.isEditor || !MonoSingleton<Config>.Instance.VesselBuild)
                return true;
            
            return Main.NativeInterface.Application.IsAgeGatePassed();
        }
    }
}
