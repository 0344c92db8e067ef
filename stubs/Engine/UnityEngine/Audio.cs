// Stand-in for UnityEngine's AudioSource and AudioClip (engine not available here): Play is counted and plays nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        // How many times Play was called (for the host and tests).
        public int PlayCount { get; private set; }

        public void Play()
        {
            PlayCount++;
        }
    }

    public class AudioClip : Object
    {
    }
}
