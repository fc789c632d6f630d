/*
 * Holds the world-space action buttons of a galaxy object. SpawnButton clones a button prefab
 * under ButtonContainer and binds it to its parent object. Every frame, zoom scaling is turned off
 * while alliance build mode is active and turned back on otherwise.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.UI;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
	public class GalaxyObjectDynamicActions : MonoBehaviour
	{
		public TransformFollowing Follower;
		public CustomZoomScaling CustomZoomScaling;
		public Transform ButtonContainer;
		[Header("Button")]
		public GameObject ViewButton;
		public GameObject ManageButton;
		public GameObject CreateAllianceButton;
		public GameObject InfoButton;
		public GameObject InitRepairButton;
		public GameObject InitUpgradeButton;
		public GameObject DonateRepairButton;
		public GameObject DonateUpgradeButton;

		void Update()
		{
			CheckAllianceBuildModeState();
		}

		public GenericWorldSpaceButton SpawnButton(GameObject button, GalaxyMap.Objects.GalaxyObject.GalaxyObject parentObject)
		{
			var newButton = Instantiate(button);
			newButton.transform.SetParent(ButtonContainer);
			// Resets local rotation after reparenting, so the clone lines up with the container.
			newButton.transform.localRotation = Quaternion.identity;

			var genericWorldSpaceButton = newButton.GetComponent<GenericWorldSpaceButton>();
			genericWorldSpaceButton.ParentObject = parentObject;

			return genericWorldSpaceButton;
		}

		void CheckAllianceBuildModeState()
		{
			if (MapAllianceBuildModeManager.Instance.IsInBuildMode)
			{
				// The enabled checks write the flag only when the state actually changes.
				if (CustomZoomScaling.enabled)
				{
					CustomZoomScaling.enabled = false;
				}
			}
			else if (!CustomZoomScaling.enabled)
			{
				CustomZoomScaling.enabled = true;
			}
		}
	}
}
