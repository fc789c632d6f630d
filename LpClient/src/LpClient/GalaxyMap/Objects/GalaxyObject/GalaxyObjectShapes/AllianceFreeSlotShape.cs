/*
 * Drives the alliance free slot, the seed a player taps to found an alliance. After the base type
 * update, the graphics, collider and info container are shown or hidden together, depending on
 * whether the own building manager reports the seed as visible. On interaction, the
 * create-alliance button gets its permission flag and is revealed.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Tutorial.PopupSystem;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
	public class AllianceFreeSlotShape : SubTypeIndependentShape
	{
		public override GalaxyObjectType Type { get { return GalaxyObjectType.AllianceFreeSlot; } }
		
		public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
		{
			base.UpdateType(view, type);

			if (ClientCache.OwnBuildingManager.IsAllianceSeedVisible)
			{
				view.Graphics.SetActive(true);

				// The collider takes the shape's ColliderSize before being enabled. The hidden
				// branch only disables it, so a hidden seed cannot be tapped.
				view.GetComponent<BoxCollider2D>().size = ColliderSize;
				view.GetComponent<BoxCollider2D>().enabled = true;
				view.InfoContainer.SetActive(true);
			}
			else
			{
				view.Graphics.SetActive(false);
				view.GetComponent<BoxCollider2D>().enabled = false;
				view.InfoContainer.SetActive(false);
			}
		}
		
		public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
		{
			base.HandleInteraction(view, interaction);
            var createAllianceButton = interaction.CreateAllianceButton.GetComponentInChildren<MapCreateAllianceButton>();
            // Creating needs both conditions: the player is not in an alliance, and the building
            // manager allows joining. The button is activated either way and only receives this
            // flag.
            var canCreateAlliane = !ClientCache.IsInAlliance && ClientCache.OwnBuildingManager.CanJoinAlliance;

            createAllianceButton.SetCreateAlliancePermission(canCreateAlliane);
            interaction.CreateAllianceButton.gameObject.SetActive(true);
            // The seed help message is requested on every interaction.
            Sini.Instance.ShowFirstTimeMessage(Common.Enum.SiniHelp.TapAllianceSeed);          			
		}
	}
}
