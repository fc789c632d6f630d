using UnityEngine;

namespace LpClient.GUI
{
    /// <summary>
    /// Has no behaviour yet; both Unity callbacks are empty.
    /// </summary>
    public class EventParticipationTimer : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
