// Stand-in for the rest of the Unity engine that the scripts use: components (Animator,
// AudioSource, SpriteRenderer, PolygonCollider2D), textures and sprites, PlayerPrefs, Application,
// Screen, Input, Time, Debug, Resources, SceneManager and the inspector attributes. The renderer is
// not rebuilt: the screen is a blank buffer. Visible effects are printed, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>Set by the host for one frame.</summary>
        public static string buttonDown;
        /// <summary>
        /// Any button name is accepted here; Unity throws for a name not set up in the input
        /// manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonDown == buttonName;
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        static byte[] pixels = new byte[0];

        // What is on the screen: nothing is rendered, so it stays blank.
        internal static byte[] Pixels() => pixels.Length == width * height * 4 ? pixels : pixels = new byte[width * height * 4];
    }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        public static string persistentDataPath = ".";

        /// <summary>
        /// Only three languages exist here, so any other culture, for example German, gives
        /// Unknown, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;

        public static void OpenURL(string url) => Debug.Log("open url " + url);
    }

    /// <summary>Kept as key=value lines in prefs.txt in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (path != file)
            {
                file = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        /// <summary>
        /// Every set rewrites prefs.txt immediately; Unity writes PlayerPrefs on Save or on quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Resources/NAME.txt beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new T { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                (width, height, pixels) = (image.Width, image.Height, image.Data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int row = 0; row < (int)source.height; row++)
                Array.Copy(Screen.Pixels(), (((int)source.y + row) * Screen.width + (int)source.x) * 4, pixels, ((destY + row) * width + destX) * 4, (int)source.width * 4);
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = "" };
    }

    public class RenderTexture : Object { }
    public class Material : Object { }

    public static class Graphics
    {
        /// <summary>
        /// Empty body: nothing is copied to dest, whereas Unity renders source through the material
        /// into dest.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class PolygonCollider2D : Component { }

    /// <summary>Bool parameters and triggers; no animation is played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays true until set false; Unity resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void Play()
        {
            if (!mute)
                Debug.Log("sound " + name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only logs; the current objects stay, whereas Unity replaces the scene.
        /// </summary>
        public static void LoadScene(string sceneName) => Debug.Log("load scene " + sceneName);
    }
}
