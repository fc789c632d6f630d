/*
 * Controller for the None state. Activating and deactivating do nothing, each read of
 * PersistentLogic returns new logic that never asks for a reload, and setting it is ignored.
 */
using System;
using LpClient.GameEvents;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GameState.NoneState
{
    public class NoneStateController : IGameStateController
    {
        public IGameStatePersistentLogic PersistentLogic
        {
            get { return new NoneStatePersistentLogic(); }
            set { }
        }

        public void ActivateWithoutLoading()
        {
        }

        public void ActivateWithLoading(Action CallBackLoadingFinished)
        {
        }

        public void Deactivate(GameState nextState)
        {
        }
    }
}
