// Stand-in for the Unity engine: Space, the frame Transform.Translate/Rotate work in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
