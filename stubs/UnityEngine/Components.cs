// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the built-in components that the
// game's scripts use, kept plain; nothing is rendered and sounds are printed.
namespace UnityEngine
{
    /// <summary>
    /// A sphere of radius around the object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider has no radius and cannot be added directly; radius belongs to
        /// SphereCollider there, while here every Collider is that sphere.
        /// </summary>
        public float radius = 0.5f;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1, startSpeed = 5;
        bool emitting = true;

        public EmissionModule emission
        {
            get { return new EmissionModule { system = this }; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class SkinnedMeshRenderer : Behaviour
    {
    }

    public class Material : Object
    {
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
            Debug.Log(gameObject.name + " animator: " + name + " = " + value);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Unity gives AudioClip no public constructor; clips there come from assets or
        /// AudioClip.Create.
        /// </summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log("Sound stopped: " + clip.name);
            }
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip shot)
        {
            Debug.Log("Sound: " + shot.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
