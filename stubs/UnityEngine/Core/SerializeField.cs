// Engine stand-in: marks a private field that the engine saves and copies.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SerializeField : Attribute
    {
        public SerializeField()
        {
        }
    }
}
