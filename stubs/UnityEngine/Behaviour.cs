// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                var mb = this as MonoBehaviour;
                if (mb != null && !value)
                    mb.OnDeactivated();
                m_Enabled = value;
                if (mb != null && value && m_GameObject != null && m_GameObject.activeInHierarchy)
                    mb.OnActivated();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
