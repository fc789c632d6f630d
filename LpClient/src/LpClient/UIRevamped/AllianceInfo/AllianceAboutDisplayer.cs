using Common.Enum;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
	/// <summary>
	/// "About" tab of the alliance info screen: name, level, points, credits and member count of
	/// the selected alliance, and the leave button on the player's own.
	/// </summary>
	public class AllianceAboutDisplayer : MonoBehaviour
	{
		public UILabel AllianceName;
		public UILabel AllianceLevel;
		public UILabel AlliancePoints;
		public UILabel AllianceCredits;
		public UILabel MemberCount;
		public UIButton LeaveButton;

		private GalaxyObject _selectedObject;

		/// <summary>
		/// Clears what an earlier alliance left, until the new data arrives.
		/// </summary>
		public void Initialize()
		{
			_selectedObject = null;
			SetText(AllianceName, string.Empty);
			SetText(AllianceLevel, string.Empty);
			SetText(AlliancePoints, string.Empty);
			SetText(AllianceCredits, string.Empty);
			SetText(MemberCount, string.Empty);
		}

		public void DisplayAllianceAbout(AllianceCommon alliance, AllianceMemberCommon[] members, GalaxyObject selectedObject)
		{
			_selectedObject = selectedObject;
			if (alliance == null)
			{
				return;
			}

			SetText(AllianceName, alliance.Name);
			SetText(AllianceLevel, alliance.Level.ToString());
			SetText(AlliancePoints, alliance.AlliancePoints.ToString());
			SetText(AllianceCredits, alliance.AllianceCredit.ToString());
			SetText(MemberCount, members != null ? members.Length.ToString() : "0");
			if (LeaveButton != null)
			{
				LeaveButton.gameObject.SetActive(alliance.Id == ClientCache.OwnPlayer.AllianceId);
			}
		}

		/// <summary>
		/// The leave button: its popup's accept closes the window and leaves the alliance.
		/// </summary>
		public void LeaveAlliance()
		{
			var popup = PopupSpawner.Instance.SpawnTwoButtonPopup(PopupType.LeaveAlliance);
			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				GetComponentInParent<AllianceInfoView>().gameObject.SetActive(false);
				Events.Fire(new AllianceLeaveEvent { CallBack = success => { } });
			}));
		}

		private static void SetText(UILabel label, string text)
		{
			if (label != null)
			{
				label.text = text;
			}
		}
	}
}
