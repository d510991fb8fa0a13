// Stand-in for Unity's Animator, AudioSource and Camera: they keep the state that the screen shows
// (the state played, whether a sound plays); nothing is drawn or heard.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The last state played, for the screen.</summary>
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
    }
}
