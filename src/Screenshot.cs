using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    public class Screenshot : MonoBehaviour
    {
        /// <summary>
        /// Reads the region of the screen that starts at (x, y) and writes it to path as PNG.
        /// </summary>
        public void SaveScreenshot(float x, float y, int width, int height, string path)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
            File.WriteAllBytes(path, texture.EncodeToPNG());
        }
    }
}
