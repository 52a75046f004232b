// Stands in for the Unity engine's renderers, animation, cameras, audio, UI, tilemaps and scene
// loading: each keeps the values that the scripts set, and nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>The state last played.</summary>
        public string playing { get; private set; }

        public void SetFloat(string name, float value) => floats[name] = value;
        public void Play(string stateName) => playing = stateName;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main takes only an enabled camera tagged MainCamera; this stub takes the
        /// camera on the first object found with the tag, enabled or not.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        // The stand-in's screen is the world.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never turns false here, unlike Unity, where it does once a non-looping clip
        /// finishes.
        /// </summary>
        public void Play() => isPlaying = true;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject oneShot = new GameObject("One shot audio");
            oneShot.transform.position = position;
            AudioSource source = oneShot.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(oneShot, clip.length);
        }
    }

    public class RectTransform : Component
    {
        public Rect rect;
        public Vector2 offsetMax;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static int? loading;

        /// <summary>Host side: told of each scene loaded.</summary>
        public static event System.Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // As in the engine, the load takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => loading = sceneBuildIndex;

        internal static void Apply()
        {
            if (loading == null) {
                return;
            }
            foreach (GameObject obj in Engine.objects.Where(g => !g.kept && g.transform.parent == null).ToList()) {
                obj.DestroyNow();
            }
            active.buildIndex = loading.Value;
            loading = null;
            sceneLoaded?.Invoke(active);
        }

        internal static void Reset()
        {
            active = new Scene();
            loading = null;
            sceneLoaded = null;
        }
    }
}
