/*
 * Holds a text input label plus prefix and suffix strings, and exposes OnInputConfirm as a handler
 * for confirming input.
 */
using UnityEngine;


namespace LpClient.GUI.Input
{
    public class ButtonInputFormConfirm : MonoBehaviour
    {
        public UILabel textInputLabel;
        public string prefixText = string.Empty;
        public string suffixText = string.Empty;

        public ButtonInputFormConfirm()
        {
            
        }

        public void OnInputConfirm()
        {

        }
    }
}
