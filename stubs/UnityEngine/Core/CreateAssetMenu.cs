// Engine stand-in: an editor menu entry; no effect at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }

        public string fileName { get; set; }
    }
}
