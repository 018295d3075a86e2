// Stand-in for the engine's media: Texture2D (PNG in and out through BigGustave; there is no
// renderer, so ReadPixels gives blank pixels), Sprite, AudioClip, AudioSource (Play, Stop and
// PlayOneShot print one line each), SpriteRenderer and Animator (no clips play: a script here, so
// that it gets the frames, it sends the one clip event that the scene builder gives it).
using System.Collections.Generic;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
    }

    public class Texture2D : Object
    {
        Pixel[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public int width { get; private set; }

        public int height { get; private set; }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Pixel[w * h];
        }

        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++) pixels[y * width + x] = png.GetPixel(x, y);
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++) builder.SetPixel(pixels[y * width + x], x, y);
            }
            return builder.Save();
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Pixel(0, 0, 0, 255, false);
        }

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"AudioSource({name}).Play {clip?.name} volume {volume:0.##}");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log($"AudioSource({name}).Stop {clip?.name}");
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Debug.Log($"AudioSource({name}).PlayOneShot {oneShot.name} volume {volumeScale:0.##}");
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Animator : MonoBehaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal double time;

        /// <summary>The clip event as the editor sets it: the bool that plays the clip, the event's time in it and its message.</summary>
        public string eventBool, eventMessage;
        public double eventTime;

        public void SetBool(string name, bool value) => bools[name] = value;

        void Update()
        {
            if (eventMessage is null || !bools.GetValueOrDefault(eventBool)) return;
            double before = time;
            time += Time.deltaTime;
            if (before < eventTime && eventTime <= time) gameObject.SendMessage(eventMessage);
        }
    }
}

namespace UnityEngine.Experimental.Director
{
    public static class AnimatorTime
    {
        /// <summary>Sets the animator's play time.</summary>
        public static void SetTime(this Animator animator, double time) => animator.time = time;
    }
}
