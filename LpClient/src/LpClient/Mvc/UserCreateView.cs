using System;
using LpClient.BuildingSystem.UI;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Mvc
{
    public interface IUserCreateView
    {
        void Initialize();

        /// <summary>
        /// Invoked on user input change.
        /// </summary>
        event Action<string> OnUserInputChange;

        /// <summary>
        /// Invoked on user input submit.
        /// </summary>
        event Action<string> OnUserInputSubmit;

        /// <summary>
        /// Display  text and default value.
        /// </summary>
        /// <param name="titleText"></param>
        /// <param name="defaultText"></param>
        /// <param name="defaultValue"></param>
        /// <param name="nameMaxLength"></param>
        void Display(string titleText, string defaultText, string defaultValue, int nameMaxLength);

        /// <summary>
        /// Keep name only lower case.
        /// </summary>
        void ChangeTextToLowerCase();

        /// <summary>
        /// Displays invalid reason.
        /// </summary>
        void DisplayInvalidReason(string invalidText);

        /// <summary>
        /// Open the user create view.
        /// </summary>
        void Open();

        /// <summary>
        /// Close the user create view.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// NGUI view for choosing a player name; Submit is meant to be bound to the confirm button.
    /// </summary>
    public class UserCreateView : MonoBehaviour, IUserCreateView
    {
        public UILabel TitleLabel;

        [Header("Input")]
        public UIInput UserNameInput;
        public UILabel UserNameLabel;

        public AutoFadeText InvalidLabel;

        private bool _isInitialized;

        /// <summary>
        /// Invoked on user input change.
        /// </summary>
        public event Action<string> OnUserInputChange = (s) => { };

        /// <summary>
        /// Invoked on user input submit.
        /// </summary>
        public event Action<string> OnUserInputSubmit = (s) => { };

        public void Initialize()
        {
            // Guards against adding the onChange delegate twice, which would raise
            // OnUserInputChange twice per edit.
            if (!_isInitialized)
            {
                UserNameInput.onChange.Add(new EventDelegate(() =>
                {
                    OnUserInputChange(UserNameInput.value);
                }));
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Display  text and default value.
        /// </summary>
        /// <param name="titleText"></param>
        /// <param name="defaultText"></param>
        /// <param name="defaultValue"></param>
        /// <param name="nameMaxLength"></param>
        public void Display(string titleText, string defaultText, string defaultValue, int nameMaxLength)
        {
            TitleLabel.text = titleText;

            UserNameLabel.text = defaultText;

            UserNameInput.value = defaultValue;

            // The input field itself stops typing beyond the maximum name length.
            UserNameInput.characterLimit = nameMaxLength;
        }

        /// <summary>
        /// Keep name only lower case.
        /// </summary>
        public void ChangeTextToLowerCase()
        {
            // Setting value here raises onChange again; a second pass finds the text already lower
            // case.
            UserNameInput.value = UserNameInput.value.ToLower();
        }

        /// <summary>
        /// Displays invalid reason.
        /// </summary>
        public void DisplayInvalidReason(string invalidText)
        {
            // The text goes on the UILabel of the same object before the fade is started.
            UILabel label = InvalidLabel.GetComponent<UILabel>();
            label.text = invalidText;
            InvalidLabel.Display();
        }

        /// <summary>
        /// Open the user create view.
        /// </summary>
        public void Open()
        {
            this.gameObject.SetState(true);
        }

        /// <summary>
        /// Close the user create view.
        /// </summary>
        public void Close()
        {
            this.gameObject.SetState(false);
        }

        public void Submit()
        {
            OnUserInputSubmit(UserNameInput.value);
        }
    }
}
