// Stand-in for Unity's assets and engine services that need the real engine: textures and sprites
// (LoadImage really sizes the texture from the PNG or JPEG header), audio clips holding their
// samples; and plain stand-ins where the work is the engine's (rendering, physics, input,
// audio output, asset bundles, scenes): AssetBundle.LoadFromFile and Resources.Load give null,
// Physics.Raycast false, no mouse input, Camera.main null, audio plays silently.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        public int height { get; private set; }

        /// <summary>Reads the size from PNG or JPEG data; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the header is read, to get the size; no pixels are decoded, whereas Unity's
            // LoadImage decodes the image into the texture.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16);
                height = BigEndian(data, 20);
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF)
                {
                    return false;
                }
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }
            return false;
        }

        static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// Keeps only the rect; the texture and pivot are dropped, whereas Unity's sprite keeps
        /// both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public class AudioClip : Object
    {
        float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0 : (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    public class AnimationClip : Object
    {
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    /// <summary>Keeps its clip and settings; playing is silent.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public AudioRolloffMode rolloffMode { get; set; }
        public void Play()
        {
        }

        public void Pause()
        {
        }
    }

    public class AnimationState
    {
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; set; }
    }

    /// <summary>Keeps named clips; nothing animates.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip };
        }

        public bool Play(string animation) => states.ContainsKey(animation);

        public void Stop()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren)
        {
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class Collider : Component
    {
        public Bounds bounds { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => null;

        public Ray ScreenPointToRay(Vector3 pos) => new Ray();
    }

    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetMouseButtonDown(int button) => false;
    }

    public static class Screen
    {
        /// <summary>
        /// Does nothing, whereas Unity changes the screen resolution and fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) => null;

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
        }

        /// <summary>
        /// Always an empty array, whereas Unity returns every asset in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() => new Object[0];
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Uses Newtonsoft.Json, which also writes public properties, whereas Unity's JsonUtility
        /// writes only serializable fields, meaning public ones and those marked SerializeField.
        /// </summary>
        public static string ToJson(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj);

        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Has no isDone or progress, unlike Unity's AsyncOperation.
    /// </summary>
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Scenes are not part of this build: the request is logged.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.Log("SceneManager.LoadSceneAsync: " + sceneName);
            return new AsyncOperation();
        }
    }
}
