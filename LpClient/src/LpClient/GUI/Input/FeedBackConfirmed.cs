/*
 * Once feedback input is confirmed, this swaps the input container for a follow-up message by
 * activating afterMessage and deactivating inputContainer. Either reference may be left unassigned
 * and is then skipped.
 */
using UnityEngine;

namespace LpClient.GUI.Input
{
    public class FeedbackConfirmed : MonoBehaviour {

        public Transform inputContainer;
        public Transform afterMessage;

        public FeedbackConfirmed()
        {
            
        }

        public void OnInputConfirmed()
        {
            if(afterMessage != null)
            {
                afterMessage.gameObject.SetActive(true);
            } 
            if(inputContainer != null)
            {
                inputContainer.gameObject.SetActive(false);
            }
        }


    }
}
