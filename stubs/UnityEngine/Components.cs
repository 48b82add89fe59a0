// Stand-in for the Unity engine (not Unity's code): physics, animation, sound, particles and camera,
// reduced to the state the scripts read. Nothing is rendered or heard, and nothing collides by itself:
// the host delivers contacts through Engine.Contact.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 force) => velocity = velocity + force / mass * Time.fixedDeltaTime;

        internal void Step(float dt)
        {
            if (useGravity) velocity = velocity + Physics.gravity * dt;
            transform.position = transform.position + velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider { }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>A current state: a bool or trigger's name, or the default state.</summary>
    public class Animator : Behaviour
    {
        public string defaultState = "Idle";
        public string state;
        float clipLeft;
        readonly List<string> bools = new List<string>();

        public string current => state ?? defaultState;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = current };

        /// <summary>A bool set to the value it has changes nothing; one set true becomes the state.</summary>
        public void SetBool(string name, bool value)
        {
            if (value == bools.Contains(name)) return;
            if (value)
            {
                bools.Add(name);
                state = name;
                clipLeft = 0;
            }
            else
            {
                bools.Remove(name);
                if (state == name) state = bools.LastOrDefault();
            }
        }

        /// <summary>Plays the clip for 0.5 s and sends its animation event to the object's components.</summary>
        public void SetTrigger(string name)
        {
            state = name;
            clipLeft = 0.5f;
            gameObject.SendMessage(name);
        }

        internal override void Tick(float deltaTime)
        {
            if (clipLeft <= 0) return;
            clipLeft -= deltaTime;
            if (clipLeft <= 0) state = bools.LastOrDefault();
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float age;

        public bool IsAlive() => age < duration;

        internal override void Tick(float deltaTime) => age += deltaTime;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object { }
}
