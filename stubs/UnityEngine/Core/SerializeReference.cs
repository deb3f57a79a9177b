// Engine stand-in: marks a field saved by reference, with its runtime type.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SerializeReference : Attribute
    {
        public SerializeReference()
        {
        }
    }
}
