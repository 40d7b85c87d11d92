// Stand-in for the engine's built-in components. Physics, rendering and sound are not simulated:
// each keeps the values set on it, and Play, Pause, Stop and Emit change only what callers read back.
namespace UnityEngine
{
    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, detectCollisions = true, useGravity = true;
        public RigidbodyConstraints constraints;
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>The host sets rpm; the scripts set the torques and the steer angle.</summary>
    public class WheelCollider : Collider
    {
        public float rpm, radius = 0.5f, motorTorque, brakeTorque, steerAngle;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip sound) { }
    }

    public class Animation : Behaviour
    {
        public string playing;
        public bool Play(string animationName) { playing = animationName; return true; }
        public void Rewind() { }
        public void Stop() { playing = null; }
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class ParticleEmitter : Component
    {
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class Projector : Behaviour { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUITexture : Behaviour { }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public string text;
    }
}
