// Stand-in for the game engine's rendering and sound (not the engine itself): sprites and clips
// are named placeholders, renderers and sources keep the state the scripts set.
namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder: its name tells what it shows.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A silent placeholder: its name tells what it sounds like.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Canvas : Component
    {
        /// <summary>
        /// The canvas is laid out for the 1920 x 1080 screen itself.
        /// </summary>
        public float scaleFactor => 1f;
    }

    /// <summary>
    /// An orthographic camera looking along z.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize { get; set; } = 10f;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>
        /// A placeholder clip has no length: only a looping clip goes on playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// The clip that the last PlayOneShot sounded, heard or muted.
        /// </summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = loop && clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
        }
    }
}
