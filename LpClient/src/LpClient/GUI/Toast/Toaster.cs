using System.Collections.Generic;
using Common.Enum;
using LpClient.GUI.ErrorMessage;
using UnityEngine;

namespace LpClient.GUI.Toast
{
    /// <summary>
    /// This class is responsible of displaying all the toast at different scenario.
    /// This is more proper in singleton don't repeat yourself
    /// This class can show 3 different versions of toast messages:
    /// 1. Notification Text - The original toast message
    /// 2. Toast Notification - An alternative toast version
    /// 3. World Space Toast - This is a toast that can move depends on the argument provided in the function.
    /// 
    /// To get the different version of toast, call:
    /// toaster.CreateNotificationToast() - The original toast
    /// toaster.CreateNotificationToastAlt() - To achieve the alternative version of toast, as notification toast
    /// toaster.CreateWorldSpaceToast() - to create a toast that can be spawn in a world can control on how long to stay on screen and travel from one object to another.
    /// 
    /// </summary>
    public class Toaster : Utility.Generic.SingletonMonoBehaviourSimple<Toaster>
    {
        /// <summary>
        /// Prefab to show on screen the alternative notification toast messages
        /// </summary>
        public GameObject ToastPrefab;

        /// <summary>
        /// Creates a prefab that can be used to display toast messages that move and follow a certain world object.
        /// This prefab will have a script attach to it as well that is called ToastWorldSpace. This script manages
        /// how the toast message follows this world object.
        /// </summary>
        public GameObject ToastWorldSpacePrefab;
        
        public string TestToastMessage;
        public Transform TestWorldSpaceToastTarget;
        public Vector3 TestWorldSpaceToastOffset;

        private ToastMessageUi _toastMessageUi;
        
        /// <summary>
        /// Holds the queued toasts; the head is the toast on screen now, and the rest wait in
        /// arrival order.
        /// </summary>
        private readonly Queue<IToast> _toastsQueue = new Queue<IToast>();

        protected override void Awake()
        {
            base.Awake();
            // Plain notification toasts go through this component on the same object rather than
            // through the queue.
            _toastMessageUi = GetComponent<ToastMessageUi>();
        }

        /// <summary>
        /// This send the toast inside the Editor to test it to make sure it works.
        /// </summary>
        public void SendTestToast()
        {
            CreateNotificationToast(TestToastMessage, Color.green);
        }

        /// <summary>
        /// This send the alternative toast to test if it works
        /// </summary>
        public void SendTestToastAlternative()
        {
            var toast = CreateNotificationToastAlt();
            toast.SetMessage(TestToastMessage);
            QueueToast(toast);
        }

        /// <summary>
        /// This send the world space toast on the test target to test if it works
        /// </summary>
        public void SendTestToastOnObject()
        {
            var toast = CreateWorldSpaceToast();
            toast.SetMessage(TestToastMessage);
            toast.SetParent(TestWorldSpaceToastTarget);
            toast.SetOffset(TestWorldSpaceToastOffset);
            QueueToast(toast);
        }

        /// <summary>
        /// This function creates a notification toast of type ToastType provide in the argument. It fetches
        /// the message from the localized file based on the ToastType enum value.
        /// </summary>
        /// <param name="type"></param>
        public void CreateNotificationToast(ToastType type)
        {
            var localizationData = Localization.LocalizationManager.Instance.GetToastLocalizationData(type);
            _toastMessageUi.SpawnToastMessage(localizationData.Message);
        }

        /// <summary>
        /// Overloaded function to create notification toast but with custom color as well.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="color"></param>
        public void CreateNotificationToast(ToastType type, Color color)
        {
            var localizationData = Localization.LocalizationManager.Instance.GetToastLocalizationData(type);
            _toastMessageUi.SpawnToastMessage(localizationData.Message, color);
        }

        /// <summary>
        /// Overloaded function to create custom Notification text message which is not
        /// found in the Localization, instead it used the provided message by the calling
        /// class.
        /// </summary>
        /// <param name="message"></param>
        public void CreateNotificationToast(string message)
        {
            _toastMessageUi.SpawnToastMessage(message);
        }

        /// <summary>
        /// Overloaded function to create custom Notification text message which is not
        /// found in the Localization, instead it used the provided message by the calling
        /// class. It also uses the color argument for the displayed message.
        /// </summary>
        /// <param name="message"></param>
        public void CreateNotificationToast(string message, Color color)
        {
            _toastMessageUi.SpawnToastMessage(message, color);
        }

        /// <summary>
        /// Creates a toast message for the alternative toast version.
        /// </summary>
        /// <returns></returns>
        public IToast CreateNotificationToastAlt()
        {
            // Spawned without a root, so the prefab must carry a ToastNotification component or
            // this returns null.
            var toast = UIRevamped.UiSpawner.UiSpawner.Instance.SpawnUiPrefabWithoutRoot(ToastPrefab).GetComponent<ToastNotification>();

            return toast;
        }

        /// <summary>
        /// Create a toast that follows and connect to a world object.
        /// </summary>
        /// <returns></returns>
        public IToast CreateWorldSpaceToast()
        {
            // The world space prefab must carry a ToastWorldSpace component or this returns null.
            var toast = Instantiate(ToastWorldSpacePrefab).GetComponent<ToastWorldSpace>();

            return toast;
        }
        
        /// <summary>
        /// Shows a toast straight away, outside the queue, so it may overlap a queued toast.
        /// </summary>
        public void ShowToast(IToast toast)
        {
            toast.ShowToast();
        }

        /// <summary>
        /// Only the first toast in an empty queue is shown at once; later ones wait until the ones
        /// before them are destroyed.
        /// </summary>
        public void QueueToast(IToast toast)
        {
            _toastsQueue.Enqueue(toast);

            // A count of one means this toast is the head, so no other queued toast is showing.
            if (_toastsQueue.Count == 1)
            {
                toast.ShowToast(OnToastDestroyed);
            }
        }

        /// <summary>
        /// Runs when the head toast goes away. It removes that toast and shows the next one, which
        /// becomes the head.
        /// </summary>
        private void OnToastDestroyed()
        {
            _toastsQueue.Dequeue();

            if (_toastsQueue.Count == 0)
            {
                return;
            }

            // Peek leaves the toast in the queue, because its own destroy callback must dequeue it
            // later.
            var nextToast = _toastsQueue.Peek();

            if (nextToast != null)
            {
                nextToast.ShowToast(OnToastDestroyed);
            }
            else
            {
                // A null entry cannot show, so it is skipped by recursing, which dequeues it and
                // tries the one after it.
                OnToastDestroyed();
            }
        }
    }
}
