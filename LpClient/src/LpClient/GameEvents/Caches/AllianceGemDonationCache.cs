using System;
using System.Collections.Generic;
using Common.ClientRequests.Alliance;
using CommonData.EntityCommons;
using LpClient.Network.PhotonEngine;

namespace LpClient.GameEvents.Caches
{
    public class AllianceGemDonationCache
    {
        private readonly List<AllianceGemDonationRedeemCommon> _redeemedDonations = new List<AllianceGemDonationRedeemCommon>();
        
        public void Initialize()
        {
            if (ClientCache.OwnPlayer.AllianceId != Guid.Empty)
            {
                MessageHandler.Instance.SendOperation(new GetRedeemedAllianceGemDonations((s, gemDonationRedeems) =>
                {
                    InitializeGemDonationRedeems(gemDonationRedeems);
                }));
            }
        }
        
        public void InitializeGemDonationRedeems(AllianceGemDonationRedeemCommon[] gemDonationRedeems)
        {
            // A null reply keeps the existing list instead of clearing it.
            if (gemDonationRedeems != null)
            {
                _redeemedDonations.Clear();
                _redeemedDonations.AddRange(gemDonationRedeems);
            }
        }

        /// <summary>
        /// Linear scan; duplicate entries for one donation are harmless here.
        /// </summary>
        public bool IsDonationRedeemed(Guid donationId)
        {
            foreach (var donation in _redeemedDonations)
            {
                if (donation.DonationId == donationId)
                {
                    return true;
                }
            }

            return false;
        }

        // Only add a redeem to the client cache, and send the request in a non blocking way to server so that any connection error won't prevent user from using his reward at all
        public void Redeem(Guid donationId, int gemCount)
        {
            // Add gem without caring if server is disconnected
            ClientCache.OwnPlayer.Gems += gemCount;
            
            // Recording the redeem locally means IsDonationRedeemed reports it at once, before the
            // server answers.
            _redeemedDonations.Add(new AllianceGemDonationRedeemCommon
            {
                DonationId = donationId,
            });
            
            MessageHandler.Instance.SendOperation(new RedeemAllianceGemDonationRequest(donationId, s =>
            {
                // Nothing to do
            }));
        }
    }
}
