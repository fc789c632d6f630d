/*
 * Each frame, copies the own alliance's credit into the Storage bar; playerData returns the cached
 * own player.
 */
namespace LpClient.GUI.Donation 
{
    using UnityEngine;
    using Utility;
    using GameEvents;
    using GameSystems;
    using LpClient.Network.PhotonEngine;
    using GUI.Input;

    public class DonationManager : MonoBehaviour
    {
        public AmountPicker AmountPicker;

        public UIBar Storage;

        public PlayerInfo playerData { get { return ClientCache.OwnPlayer; } }

        void Update()
        {
            Storage.Amount = ClientCache.AllianceCache.OwnAllianceData.Alliance.AllianceCredit;
        }
    }	
}
