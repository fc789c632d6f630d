using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    /// <summary>
    /// Config through the editor.
    /// </summary>
    public abstract class GenericWorldSpaceButton : MonoBehaviour
    {
        public GalaxyObject ParentObject;

        protected GalaxyObject SelectedObject;

        public virtual void OnClick()
        {
            // ParentObject wins over the touch selection; SelectedObject stays null when neither
            // is set.
            SelectedObject = ParentObject;
            //Already have a parent object no need to find it.
            if (SelectedObject != null)
            {
                return;
            }

            if (MapTouchHandler.Instance == null)
            {
                return;
            }

            //There is no parent object when it's not created in the galaxy map scene
            //For example the major station option buttons panel 
            SelectedObject = MapTouchHandler.Instance.CurrentSelectedObject;
        }

        /// <summary>
        /// Used to refresh the button panel after a button has been click and change something that need to refresh.
        /// </summary>
        public virtual void RefreshButtonState()
        {
            //If the panel that is brought up is the result of the selected object
            //It needs to be refresh.
            //Else leave it alone, multiple objects can each spawn it's own button panel
            //and they do not need to refresh each other.
            if (SelectedObject != null && SelectedObject == MapTouchHandler.Instance.CurrentSelectedObject)
            {
                // Cancel and select again rebuild the panel, so it shows the new state after the
                // action.
                MapTouchHandler.Instance.CancelSelecting();
                MapTouchHandler.Instance.Select(SelectedObject.CachedTransform);
            }
            else if (ParentObject != null)
            {
                //The current selected is different but the referenced station is selected.
                //a target selection is forced to make sure the button panel will show up.
                ParentObject.RefreshButtonCanvas();
            }
        }

        public virtual void CancelSelecting()
        {
            //Only cancel the button panel when this button has spawned the panel.
            //Do not cancel the selection if the current selected object isn't result of the button
            //That will cancel other objects button panel.
            if (SelectedObject == MapTouchHandler.Instance.CurrentSelectedObject)
            {
                // Compares by reference, so a panel opened for another object stays open.
                MapTouchHandler.Instance.CancelSelecting();
            }
        }
    }
}
