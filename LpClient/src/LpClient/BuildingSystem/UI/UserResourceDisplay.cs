/*
 * Copies the own player's alloy, gems and name into three TextMeshes every frame; while
 * ClientCache has no own player, the last texts stay.
 */
using UnityEngine;
using LpClient.GameEvents;

namespace LpClient.BuildingSystem.UI
{
	public class UserResourceDisplay : MonoBehaviour
	{
		public TextMesh AlloyAmountText;
		public TextMesh GemsAmountText;
		public TextMesh UserNameText;

		private void Update()
		{
			if(ClientCache.OwnPlayer != null)
			{
				AlloyAmountText.text = ClientCache.OwnPlayer.Alloy.ToString();
				GemsAmountText.text = ClientCache.OwnPlayer.Gems.ToString();
				UserNameText.text = ClientCache.OwnPlayer.Name;
			}
		}
	}
}
