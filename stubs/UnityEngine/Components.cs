// Stand-in for the Unity engine (not the engine itself): physics bodies, colliders, renderers, audio,
// animation and particles. Physics is a simple step (gravity, forces, velocity); contacts are not
// detected but sent by the host. Audio, animation and particles keep state only.

namespace UnityEngine
{
    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        Vector3 force;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

        // Mass is 1: a force acts over the next physics step, a velocity change at once.
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange) velocity += f;
            else force += f;
        }

        internal void Step(float dt)
        {
            if (useGravity) velocity.y -= 9.81f * dt;
            velocity += force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    // Its rigidbody is the one on its own object.
    public class Collider : Component { }

    public struct ContactPoint
    {
        public Vector3 normal;
        public ContactPoint(Vector3 normal) { this.normal = normal; }
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Play(string animationName) { isPlaying = true; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}
