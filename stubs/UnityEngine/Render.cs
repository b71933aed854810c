// Stand-in for Unity's renderer, GUI, audio device and animation: nothing is drawn or played; what a player would
// see or hear is printed, one line each. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 here. Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object { }

    public class GUIContent
    {
        internal string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;

        /// <summary>
        /// Half the font size a character wide, the font size high.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            // A rough width from character count only. Unity measures the glyphs of the style's
            // font, and a fontSize of 0 there means the font's default size, not a zero-sized
            // result.
            return new Vector2(content.text.Length * fontSize / 2f, fontSize);
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>
    /// A draw is printed when it differs from the draw in its place the frame before.
    /// </summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();

        internal static float angle;
        private static List<string> drawn = new List<string>();
        private static List<string> drawnBefore = new List<string>();

        public static void DrawTexture(Rect position, Texture image)
        {
            Draw("texture " + image.name + " at " + position + (angle != 0 ? " turned " + (int)angle + " degrees" : ""));
        }

        public static void Label(Rect position, string text)
        {
            Draw("label \"" + text + "\" at " + position + " size " + skin.label.fontSize + " " + color);
        }

        private static void Draw(string line)
        {
            if (drawn.Count >= drawnBefore.Count || drawnBefore[drawn.Count] != line)
                Engine.Print("[GUI] " + line);
            drawn.Add(line);
        }

        internal static void BeginFrame()
        {
            angle = 0;
        }

        internal static void EndFrame()
        {
            drawnBefore = drawn;
            drawn = new List<string>();
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            // The pivot is ignored and only the angle is summed here. Unity turns the GUI matrix
            // about pivotPoint.
            GUI.angle += angle;
        }
    }

    /// <summary>
    /// Its text is printed when it changes and when it is shown.
    /// </summary>
    public class GUIText : Behaviour
    {
        [SerializeField]
        private string shownText;

        public int fontSize;

        public string text
        {
            get { return shownText; }
            set
            {
                if (shownText == value)
                    return;
                shownText = value;
                if (gameObject.activeInHierarchy)
                    Show();
            }
        }

        internal void Show()
        {
            if (shownText != null)
                Engine.Print("[Text] " + name + ": " + shownText);
        }
    }

    public class TextMesh : Component
    {
        [SerializeField]
        private string shownText;

        public string text
        {
            get { return shownText; }
            set
            {
                if (shownText != value)
                    Engine.Print("[Text] " + name + ": " + value);
                shownText = value;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        private bool emitting = true;

        public Color startColor = Color.white;

        public bool enableEmission
        {
            get { return emitting; }
            set
            {
                if (emitting != value && gameObject.activeInHierarchy)
                    Engine.Print("[Effect] " + name + (value ? " starts emitting" : " stops emitting"));
                emitting = value;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Any enabled camera qualifies here. Unity's Camera.main also requires the
                // "MainCamera" tag.
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled)
                        return camera;
                }
                return null;
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Engine.Print("[Sound] " + clip.name + " (" + name + ", volume " + volume * volumeScale + ")");
        }

        public void Play()
        {
            // Stays true until Stop, even for a clip that does not loop. In Unity, isPlaying turns
            // false when the clip ends.
            isPlaying = true;
            Engine.Print("[Sound] " + clip.name + (loop ? " looping" : "") + " (" + name + ", volume " + volume + ")");
        }

        public void Stop()
        {
            if (isPlaying)
                Engine.Print("[Sound] " + clip.name + " stops (" + name + ")");
            isPlaying = false;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return state != null && state == name;
        }
    }

    /// <summary>
    /// A state started with Play lasts half a second unless played again; then the animator is in no state.
    /// </summary>
    public class Animator : Behaviour
    {
        private const float StateLength = 0.5f;

        private string state;
        private float playedAt;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        private string current
        {
            get { return Time.time < playedAt + StateLength - Engine.FrameTime / 2 ? state : null; }
        }

        public void Play(string stateName)
        {
            if (current != stateName)
                Engine.Print("[Animation] " + name + ": " + stateName);
            state = stateName;
            playedAt = Time.time;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool IsInTransition(int layerIndex)
        {
            // Always false here, unlike Unity, where a state transition in progress reports true.
            return false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.state = current;
            return info;
        }
    }
}
