/*
 * Handles empty slots: after the base type update, the info container is hidden and the collider
 * disabled, so the slot shows no label and cannot be tapped.
 */
using CommonData.TypeEnums;
using UnityEngine;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
	public class EmptyShape : SubTypeIndependentShape
	{
		public override GalaxyObjectType Type { get { return GalaxyObjectType.Empty; } }
		
		public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
		{
			base.UpdateType(view, type);
			view.InfoContainer.gameObject.SetActive(false);
			view.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}
