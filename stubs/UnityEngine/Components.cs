// Stand-in for the Unity engine's rendering, sound and UI components: Camera, Sprite,
// SpriteRenderer, LineRenderer, ParticleSystem, AudioSource, Animator, UI Image, Text and Slider,
// and the AudioMixer. Nothing is drawn or played: what a player would see or hear goes to the
// player's trace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3((point.x - c.x + w) / (2 * w) * Screen.width, (point.y - c.y + h) / (2 * h) * Screen.height, point.z - c.z);
        }
    }

    // A blank placeholder for the art: it has only its name.
    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);

        // A unit square scaled by the transform.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2);
            }
        }
    }

    public class LineRenderer : Component
    {
        internal Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Player.Log("particles: " + name + " Play"); }
        public void Stop() { isPlaying = false; Player.Log("particles: " + name + " Stop"); }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        internal string sound = "";

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Log("Play"); }
        public void Stop() { isPlaying = false; Log("Stop"); }
        public void Pause() { isPlaying = false; Log("Pause"); }
        void Log(string what) { Player.Log("audio: " + name + " " + sound + " " + what); }
    }

    public class Animator : Behaviour
    {
        internal string state;

        public void Play(string stateName)
        {
            state = stateName;
            Player.Log("anim: " + name + " " + stateName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                if (value != shown) Player.Log("image: " + name + " " + (value == null ? "none" : value.name));
                shown = value;
            }
        }
    }

    public class Text : Behaviour
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                // A null text throws here, because it differs from the shown text and Replace is
                // called on it; Unity's Text takes null as the empty string.
                if (value != shown) Player.Log("text: " + name + " " + value.Replace("\n", " | "));
                shown = value;
            }
        }
    }

    // The value is kept between minValue and maxValue.
    public class Slider : Behaviour
    {
        /// <summary>
        /// Changing minValue or maxValue does not clamp the current value again here, while Unity's
        /// Slider does.
        /// </summary>
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> levels = new Dictionary<string, float>();

        // Each exposed parameter starts at 0 dB.
        internal AudioMixer(params string[] exposed) { foreach (string p in exposed) levels[p] = 0; }

        public bool GetFloat(string name, out float value) { return levels.TryGetValue(name, out value); }

        public bool SetFloat(string name, float value)
        {
            if (!levels.ContainsKey(name)) return false;
            levels[name] = value;
            return true;
        }
    }
}
