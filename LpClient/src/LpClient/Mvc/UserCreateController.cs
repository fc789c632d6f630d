/*
 * Drives the user-name creation dialog. The constructor fills the view with the localized
 * InputUserName popup text and the configured maximum name length, wires the input events, then
 * initializes and opens the view. Every input change forces the text to lower case. A submitted
 * name passes through the model's name filter. An allowed name is sent on as a
 * UserCreationConfirmEvent, whose result reaches the caller's callback before the view closes; a
 * rejected name shows a localized filter message.
 */
using Common.Enum;
using LpClient.GameEvents;
using Common.Localization;
using System;
using Common.TextFilters;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;

namespace LpClient.Mvc
{
    public class UserCreateController
    {
        public IUserCreateModel UserCreateModel { get; private set; }

        public IUserCreateView UserCreateView { get; private set; }

        private readonly Action<bool> _callBack;

        public UserCreateController(IUserCreateModel userCreateModel,
            IUserCreateView userCreateView, Action<bool> callBack)
        {
            // Only the model and view are checked; callBack is stored as given and is invoked once
            // a confirmation result arrives.
            if (userCreateModel == null || userCreateView == null)
            {
                throw new ArgumentException();
            }

            UserCreateModel = userCreateModel;
            UserCreateView = userCreateView;
            _callBack = callBack;

            PopupContentLocalizationData data = userCreateModel.LocalizationPackage.GetPopupLocalizationData(PopupType.InputUserName);

            // Display runs before Initialize, so the view's change listener is attached only after
            // the empty default value is written.
            UserCreateView.Display(data.Title, data.Content, string.Empty, userCreateModel.StringLengthConstant.PlayerNameMaxLength);
            UserCreateView.OnUserInputChange += this.HandleOnUserInputChange;
            UserCreateView.OnUserInputSubmit += this.HandleOnUserInputSubmit;
            UserCreateView.Initialize();
            UserCreateView.Open();
        }

        private void HandleOnUserInputChange(string s)
        {
            UserCreateView.ChangeTextToLowerCase();
        }

        protected virtual void HandleOnUserInputSubmit(string s)
        {
            FilterErrorCode errorCode = UserCreateModel.NameFilter.CheckIfNameAllowed(s);

            if (errorCode == FilterErrorCode.Ok)
            {
                // The event carries the name and a completion callback. The view closes only after
                // the confirmation reports back, and the success flag is passed to the caller
                // unchanged.
                Events.Fire(new UserCreationConfirmEvent((success) =>
                {
                    _callBack(success);
                    UserCreateView.Close();
                }, s));
            }
            else
            {
                LastPlanetsLocalization.FilterMessageLocalizationData message = UserCreateModel.LocalizationPackage.GetFilterMessage(errorCode);
                UserCreateView.DisplayInvalidReason(message.Message);
            }
        }

        public class LocalizationPackageAccessor
        {
            public LocalizationPackage LocalizationPackage { get; set; }

            public LocalizationPackageAccessor(LocalizationPackage localizationPackage)
            {
                this.LocalizationPackage = localizationPackage;
            }
        }
    }
}
