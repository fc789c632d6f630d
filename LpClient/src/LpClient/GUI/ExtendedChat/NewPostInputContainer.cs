/*
 * Sends the text in the post input as a new feed post only when it is non-empty. It then clears
 * both the label and the input value, so the field starts blank for the next post.
 */
using UnityEngine;

namespace LpClient.GUI.ExtendedChat
{
    public class NewPostInputContainer : MonoBehaviour
    {
        public UILabel PostInputLabel;
        public UIInput PostInput;

        public void SubmitPost()
        {
            if (filterInput(PostInputLabel.text))
            {
                ExtendedChatDisplay.Instance.CreateNewPost(PostInputLabel.text);
                PostInputLabel.text = string.Empty;
                PostInput.value = string.Empty;
            }
        }

        private bool filterInput(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
