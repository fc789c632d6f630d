// Stand-in for the Unity engine: UnityEngine.Scripting.PreserveAttribute (keeps code from being stripped).
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute
    {
    }
}
