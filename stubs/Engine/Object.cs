// Stand-in for Unity's UnityEngine.Object family (Object, Component, Behaviour, MonoBehaviour).
// Not Unity: only what the game's scripts call, with plain behaviour.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
