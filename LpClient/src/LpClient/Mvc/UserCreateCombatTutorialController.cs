/*
 * Extends user-name creation for the combat tutorial. After the base handler validates and submits
 * the name, the same filter check runs again. When it passes, a loading container prefab is
 * spawned and Sini shows the wait-for-home tutorial message with the neutral voice.
 */
using System;
using Common.Enum;
using Common.TextFilters;
using LpClient.Audio;
using LpClient.Tutorial.PopupSystem;
using LpClient.UIRevamped.UiSpawner;
using UnityEngine;

namespace LpClient.Mvc
{
    public class UserCreateCombatTutorialController : UserCreateController
    {
        private readonly GameObject _loadingContainerPrefab;

        private readonly UiSpawner _uiSpawner;
        private readonly Sini _sini;

        public UserCreateCombatTutorialController(IUserCreateModel userCreateModel,
            IUserCreateView userCreateView, GameObject loadingContainerPrefab, UiSpawner uiSpawner, Sini sini, Action<bool> callBack)
            : base(userCreateModel, userCreateView, callBack)
        {
            _loadingContainerPrefab = loadingContainerPrefab;
            _uiSpawner = uiSpawner;
            _sini = sini;
        }

        protected override void HandleOnUserInputSubmit(string s)
        {
            base.HandleOnUserInputSubmit(s);

            // The filter runs a second time because the base method returns nothing. A rejected
            // name spawns nothing here, and the base has already shown the reason.
            if (UserCreateModel.NameFilter.CheckIfNameAllowed(s) == FilterErrorCode.Ok)
            {
                _uiSpawner.SpawnUiPrefab(_loadingContainerPrefab, true);
                _sini.ShowMessage(SiniHelp.TutorialWaitForHome, SoundName.SiniVoice_Neutral);
            }
        }
    }
}
