/*
 * Builds a horizontal row of squad buttons, one per portal, in squad-number order. Each button is
 * paired with a listener that redraws its training state whenever the unit-trained manager reports
 * a training or trained change for that portal. Show clears the previous row first, so repeated
 * calls replace the row rather than add to it. ClearSquadButtons unregisters every listener and
 * destroys its button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LpClient.BuildingSystem;
using UnityEngine;

namespace LpClient.ViewState {
    public class ViewSquadButtonManager : MonoBehaviour
    {
        public GameObject ViewSquadButton;
        /// <summary>
        /// Local spacing between buttons. The button at index 2 sits at x = 480.
        /// </summary>
        public int PositionOffset = 240;
        private readonly List<SquadTrainChangeListener> _squadTrainChangeListeners = new List<SquadTrainChangeListener>(); 

        public void Show(CommonData.EntityCommons.BuildingCommon[] portals, UnitTrainedManager unitTrainedManager)
        {
            // Sorting before placement makes the left-to-right order follow squad number. Position
            // comes from the index, so gaps in squad numbers leave no gaps in the row.
            portals = portals.OrderBy(p => p.SquadNumber).ToArray();
            // Without this, earlier buttons and their listeners would stay alongside the new ones.
            ClearSquadButtons();

            for (var i = 0; i < portals.Length; i++)
            {
                var portal = portals[i];
                var button = InstantiateSquadButton(i, portal.Id, portal.Level, portal.SquadNumber);
                _squadTrainChangeListeners.Add(new SquadTrainChangeListener(button, portal, unitTrainedManager));
            }
        }

        public void ClearSquadButtons()
        {
            foreach (var changeListener in _squadTrainChangeListeners)
            {
                changeListener.Clear();
            }
            _squadTrainChangeListeners.Clear();
        }

        private ViewSquadButton InstantiateSquadButton(int count, Guid portalId, int level, int squadNumber)
        {
            // NGUI creates the prefab instance as a child of this object.
            var buttonObj = NGUITools.AddChild(gameObject, ViewSquadButton);
            buttonObj.transform.localPosition = new Vector3(count * PositionOffset, 0, 0);
            var button = buttonObj.GetComponent<ViewSquadButton>();
            var buttonData = new ViewSquadButtonData(
                squadNumber, 
                portalId, 
                level
                );
            button.Display(buttonData);
            return button;
        }

        /// <summary>
        /// Holds a snapshot of the portal's id, level, update timestamp and upgrading flag taken at
        /// creation. A later change to the portal only reaches the button through a new Show.
        /// </summary>
        private class SquadTrainChangeListener
        {
            private readonly ViewSquadButton _button;
            private readonly Guid _portalId;
            private readonly int _portalLevel;
            private readonly DateTime _lastUpdateTime;
            private readonly bool _isConstructing;
            private readonly UnitTrainedManager _unitTrainedManager;

            public SquadTrainChangeListener(
                ViewSquadButton button, 
                CommonData.EntityCommons.BuildingCommon portal, 
                UnitTrainedManager unitTrainedManager)
            {
                _button = button;
                _portalId = portal.Id;
                _portalLevel = portal.Level;
                _lastUpdateTime = portal.UpdateTimeStamp;
                _isConstructing = portal.IsUpgrading;
                _unitTrainedManager = unitTrainedManager;
                RegisterChangeListener();

                // Draws the current state at once instead of waiting for the first change
                // notification.
                UpdateChange();
            }

            private void RegisterChangeListener()
            {
                _unitTrainedManager.RegisterTrainingChangeListener(_portalId, UpdateChange);
                _unitTrainedManager.RegisterTrainedChangeListener(_portalId, UpdateChange);
            }

            private void UnRegisterChangeListener()
            {
                // Passes the same method as at registration, so the manager can match and remove
                // both callbacks.
                _unitTrainedManager.UnRegisterTrainingChangeListener(_portalId, UpdateChange);
                _unitTrainedManager.UnRegisterTrainedChangeListener(_portalId, UpdateChange);
            }

            public void Clear()
            {
                UnRegisterChangeListener();
                // Unity destroys the object at the end of the frame, so the button disappears
                // after this frame.
                Destroy(_button.gameObject);
            }

            private void UpdateChange()
            {
                // Training data is recomputed from the stored snapshot on every notification.
                var viewData = _unitTrainedManager.SolveTrainingData(_portalId, _portalLevel, _lastUpdateTime, _isConstructing);
                _button.Display(viewData);
            }
        }
    }
}
