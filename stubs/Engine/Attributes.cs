// Stand-in for Unity's script attributes: markers only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
