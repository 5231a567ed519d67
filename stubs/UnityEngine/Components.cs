// Stand-in for the Unity engine, not the engine: the built-in components that src/ and the example use
// (physics, rendering, animation, sound, text assets and the UI), with only the members they call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box of a set size around its object, ignoring rotation; every collider is a trigger.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y
                && Math.Abs(d.z) * 2 < size.z + other.size.z;
        }
    }

    public enum ForceMode { Impulse }

    /// <summary>Moves by its velocity; no gravity and no solid contact.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * (1 / mass);
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    /// <summary>
    /// Runs the animation events of the clip that a trigger leads to, and of the entry clip ("") when it
    /// starts; each event is sent to the animator's own object after its time.
    /// </summary>
    public class Animator : MonoBehaviour
    {
        public List<(string trigger, string function, float time)> events = new List<(string, string, float)>();

        void Start() => SetTrigger("");

        public void SetTrigger(string name)
        {
            foreach (var e in events)
                if (e.trigger == name) Engine.Later(e.time, gameObject, () => gameObject.SendMessage(e.function));
        }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps what it plays: its clip while playing, and each one-shot.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play(ulong delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}
