// Stand-in for Unity's sound and animation (AudioSource, AudioClip, Animator, Animation): plain holders of what is played.
// Not Unity: nothing is heard or animated.

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { }
        // Unity makes a temporary source object that plays the clip at the point.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>(); s.clip = clip; s.Play();
            Object.Destroy(go, clip != null ? clip.length : 0);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        public string state { get; private set; }
        public float speed { get; set; } = 1;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1 };
    }

    public sealed class Animation : Behaviour
    {
        public string clip { get; private set; }
        public bool Play(string animation) { clip = animation; return true; }
    }
}
