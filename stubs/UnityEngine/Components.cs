// Stands in for Unity's built-in components the game touches; they keep their state and do nothing else:
// Animator, AudioSource, AudioListener, Collider, BoxCollider, ParticleSystem, Renderer, SpriteRenderer.
// The Animator plays its clip's events (scene data, see SceneLoader) at their times, at its speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public sealed class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();

        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        AnimationEvent[] events = new AnimationEvent[0];   // the clip's, in time order
        float time;
        int next;

        Animator() => all.Add(this);

        public float speed { get; set; } = 1f;

        public void SetInteger(string name, int value) => integers[name] = value;

        // Enabled again (or its object activated): the clip starts over.
        internal void Rewind()
        {
            time = 0;
            next = 0;
        }

        // The animation update of a frame: each active animator's clip moves on; the events it passes call the
        // object's scripts, until one of them deactivates it.
        internal static void Tick()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (var a in all.ToArray())
            {
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                a.time += Time.deltaTime * a.speed;
                while (a.next < a.events.Length && a.events[a.next].time <= a.time && a.isActiveAndEnabled)
                {
                    Messages.Send(a.owner, a.events[a.next++].functionName, null, false, true);
                }
            }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = paused;
            paused = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class ParticleSystem : Component
    {
        public float startLifetime { get; set; } = 5f;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; } = new Material();
    }

    public sealed class SpriteRenderer : Renderer
    {
    }
}
