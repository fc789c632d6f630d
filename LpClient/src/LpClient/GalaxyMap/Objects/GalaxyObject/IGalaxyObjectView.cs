/*
 * Declares how a galaxy map object is drawn in Unity: indicator and highlight toggles, a leader
 * sign, color presets, and Update methods named after the properties of the model held in Data.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
	public interface IGalaxyObjectView
	{
		IGalaxyObjectModel Data { get; set; }

		void ActivateIndicatorGraphic(Color color);
		void DeActivateIndicatorGraphic();

		void ToggleHighlightActive(bool isActive);
		void ToggleLeaderSign(bool isActive);

		void SetOwnColor();
		void SetFriendColor();
		void SetCapturedColor();
		void SetHighlightColor(Color color);

		void UpdateStation();
		void UpdateRelic();
		void UpdateMemberCommon();

		void UpdateName();
		void UpdateType();
		void UpdateSubType();
		void UpdateLevel();
		void UpdateCoordinate();
		void UpdateTargetId();
		void UpdateCustom();
	}
}
