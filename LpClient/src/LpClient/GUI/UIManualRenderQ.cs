/*
 * On Awake, sets a UIPanel on the same object, if there is one, to an explicit render queue
 * starting at ManualQueueNumber (3000 by default).
 */
using UnityEngine;

namespace LpClient.GUI
{
    public class UIManualRenderQ :  MonoBehaviour
    {
        public int ManualQueueNumber = 3000;

        private void Awake()
        {
            UIPanel brushPanel = GetComponent<UIPanel>();

            if (brushPanel != null)
            {
                brushPanel.renderQueue = UIPanel.RenderQueue.Explicit;
                brushPanel.startingRenderQueue = ManualQueueNumber;
            }
        }
    }
}
