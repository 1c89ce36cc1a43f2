// Stand-in for the Unity engine's sprites, animator and audio. Sounds are printed, not played. Not Unity's code.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>Each trigger stands for an animation whose event calls the named method on the object's components.</summary>
    public class Animator : Component
    {
        public Dictionary<string, string> events = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            if (events.TryGetValue(name, out var method))
            {
                Engine.Send(gameObject, method);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public static class AudioSettings
    {
        public static double dspTime => Time.realtimeSinceStartup;
    }

    /// <summary>Prints "sound: NAME" for each clip it starts; nothing goes on sounding, so Stop has nothing to end.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public AudioVelocityUpdateMode velocityUpdateMode;

        public void Play() => Sound(clip);
        public void PlayScheduled(double time) => Sound(clip);
        public void PlayOneShot(AudioClip clip) => Sound(clip);
        public void Stop() { }

        static void Sound(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
    }
}
