// A stand-in for the Unity engine: the components and assets that src/ uses. Nothing is drawn and no
// sound is heard; they hold the state that the scripts and the player loop read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder image of a size in world units.
    /// </summary>
    public class Sprite : Object
    {
        public readonly Vector2 size;

        public Sprite(Vector2 size)
        {
            this.size = size;
        }
    }

    /// <summary>
    /// The box that a renderer covers.
    /// </summary>
    public struct Bounds
    {
        public Vector3 size;
    }

    /// <summary>
    /// Something that would be drawn.
    /// </summary>
    public class Renderer : Component
    {
        public virtual Bounds bounds => default;
    }

    /// <summary>
    /// Draws a sprite; its bounds are the sprite's size.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public override Bounds bounds => new Bounds { size = new Vector3(sprite.size.x, sprite.size.y) };
    }

    /// <summary>
    /// A body that the physics step moves while it is simulated.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        internal List<Collider2D> triggers = new List<Collider2D>();
    }

    /// <summary>
    /// A box centred on its object; a trigger reports contact, a solid one holds a falling body up.
    /// </summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// A particle effect, known by its colour.
    /// </summary>
    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    /// <summary>
    /// A blank placeholder sound of a length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(float length)
        {
            this.length = length;
        }
    }

    /// <summary>
    /// Plays a clip in real time; one that does not loop stops after its clip's length.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        private bool paused;
        private float played;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
            played = 0;
        }

        public void Stop() => isPlaying = paused = false;

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        internal void Advance(float seconds)
        {
            played += isPlaying ? seconds : 0;
            isPlaying &= loop || played < clip.length;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A line of text on a page.
    /// </summary>
    public class Text : Component
    {
        public string text = "";
    }

    /// <summary>
    /// A picture on a page.
    /// </summary>
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene, known by name.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads the scenes that the host registered with the player loop.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// The load finishes at the end of the current frame.
        /// </summary>
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };
    }
}
