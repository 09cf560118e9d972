// Stand-in for Unity's sound and animation (AudioSource, AudioClip, Animator, Animation).
// Not Unity: nothing is heard or animated.

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        // Nothing is heard: no source object is made for the clip.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public void Play(string stateName) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1 };
    }

    public sealed class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }
}
