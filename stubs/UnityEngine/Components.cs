// Stand-in for Unity's plain components and assets: audio (nothing is heard), animation, sprites,
// text meshes and gizmos (nothing is drawn: there is no editor).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Sound and gizmo calls do nothing here, unlike Unity; Play only sets isPlaying, true for an
    /// AudioSource only when it has a clip, and it stays true until Stop rather than ending when
    /// the clip does.
    /// </summary>
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Font : Object { public Font(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class AnimationState { public float speed = 1; }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// A name with no clip gets a new state here, where Unity gives null.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        /// <summary>Its renderer's colour, which tweens fade; the text's own colour stays.</summary>
        public Color rendererColor = Color.white;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        public Color color = Color.white;
    }

    /// <summary>A tap calls onClick while the button is enabled.</summary>
    public class Button : Behaviour
    {
        public System.Action onClick;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene sets what a pointer click, down (drag start) and up (drag end) call.</summary>
    public class EventTrigger : Behaviour
    {
        public System.Action click, down, up;
    }
}
