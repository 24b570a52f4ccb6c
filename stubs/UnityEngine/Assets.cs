// Stand-in for Unity's UnityEngine assets and built-in components (the host engine is not rebuilt):
// sprites, textures, clips, text assets, the audio source that prints what it plays, the animator
// that plays the clips the host configures, and the orthographic main camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        // A 1x1 transparent PNG: the placeholder for screenshots and pictures.
        internal static readonly byte[] BlankPng = {
            137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0, 31, 21, 196, 137,
            0, 0, 0, 11, 73, 68, 65, 84, 120, 156, 99, 96, 0, 2, 0, 0, 5, 0, 1, 122, 94, 171, 63, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal static Texture2D FromPng(byte[] png)
        {
            Func<int, int> be = i => (png[i] << 24) | (png[i + 1] << 16) | (png[i + 2] << 8) | png[i + 3];
            return new Texture2D(be(16), be(20));
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>The stand-in's speaker: Play prints the clip; it plays for its length, or until Stop when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private float startTime;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startTime = Time.time;
            Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour { }

    /// <summary>
    /// Plays the clips that the host configured: one on a trigger, or each time the object is enabled.
    /// At the end of a clip its animation event sends its message to the object.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class Clip
        {
            public string trigger;
            public float length;
            public string message;
        }

        public List<Clip> clips = new List<Clip>();
        private readonly List<KeyValuePair<Clip, float>> playing = new List<KeyValuePair<Clip, float>>();

        /// <summary>Host set-up: a clip of the given length, on a trigger (null: on enable), ending in a message.</summary>
        public Animator AddClip(string trigger, float length, string message)
        {
            clips.Add(new Clip { trigger = trigger, length = length, message = message });
            return this;
        }

        public void SetTrigger(string name)
        {
            if (!isActiveAndEnabled) return;
            foreach (Clip c in clips.Where(c => c.trigger == name)) Play(c);
        }

        private void Play(Clip clip)
        {
            playing.RemoveAll(p => p.Key == clip);
            playing.Add(new KeyValuePair<Clip, float>(clip, Time.time + clip.length));
            if (!Host.playingAnimators.Contains(this)) Host.playingAnimators.Add(this);
        }

        private void OnEnable() { foreach (Clip c in clips.Where(c => c.trigger == null)) Play(c); }
        private void OnDisable() { playing.Clear(); Host.playingAnimators.Remove(this); }

        internal void Tick()
        {
            if (destroyed || !isActiveAndEnabled) { playing.Clear(); Host.playingAnimators.Remove(this); return; }
            foreach (var p in playing.ToList())
            {
                if (Time.time < p.Value - 0.0001f) continue;
                playing.Remove(p);
                if (p.Key.message != null) gameObject.SendMessage(p.Key.message);
            }
            if (playing.Count == 0) Host.playingAnimators.Remove(this);
        }
    }

    /// <summary>An orthographic camera at the origin with size 5 and the screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((position.x * 2 - 1) * orthographicSize * aspect, (position.y * 2 - 1) * orthographicSize, position.z);
        }
    }
}
