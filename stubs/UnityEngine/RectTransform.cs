// Stand-in for the Unity engine: RectTransform, the Transform of UI objects.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Rect rect { get; internal set; }
    }
}
