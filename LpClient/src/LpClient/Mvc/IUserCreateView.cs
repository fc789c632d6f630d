/*
 * Declares a name-entry view. It raises events on each input change and on submit, shows title,
 * defaults and a maximum length, can lowercase its text, and shows why input is invalid.
 */
using System;

namespace LpClient.Mvc
{
    public interface IUserCreateView
    {
        event Action<string> OnUserInputChange;
        event Action<string> OnUserInputSubmit;

        void Display(string titleText, string defaultText, string defaultValue, int nameMaxLength);
        void Initialize();
        void ChangeTextToLowerCase();
        void DisplayInvalidReason(string invalidText);
        void Open();
        void Close();
    }
}
