/*
 * Turns leaderboard request events into server operations. OnEnable subscribes one overloaded
 * HandleEvent per event type, and OnDisable removes the same six, so requests are answered only
 * while the component is enabled. Each handler sends the matching board request. It passes the
 * result to the event's callback as a success flag plus the returned data.
 */
using Common.Constants;
using CommonData.EntityCommons;
using Combat.Network.Requests.Leaderboards;
using LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents;
using LpClient.Network.PhotonEngine;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class LeaderboardSubscriber : MonoBehaviour
    {
        private void OnEnable()
        {
            // The overload is chosen by the compiler from the generic event type. Adding a board
            // needs a listener here, a matching removal in OnDisable and its own overload.
            Events.AddListener<GetAllianceLeaderBoardEvent>(HandleEvent);
            Events.AddListener<GetDailyLocalLeaderboardEvent>(HandleEvent);
            Events.AddListener<GetDailyGlobalLeaderboardEvent>(HandleEvent);
            Events.AddListener<GetFriendLeaderboardEvent>(HandleEvent);
            Events.AddListener<GetGlobalLeaderboardEvent>(HandleEvent);
            Events.AddListener<GetLocalLeaderboardEvent>(HandleEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<GetAllianceLeaderBoardEvent>(HandleEvent);
            Events.RemoveListener<GetDailyLocalLeaderboardEvent>(HandleEvent);
            Events.RemoveListener<GetDailyGlobalLeaderboardEvent>(HandleEvent);
            Events.RemoveListener<GetFriendLeaderboardEvent>(HandleEvent);
            Events.RemoveListener<GetGlobalLeaderboardEvent>(HandleEvent);
            Events.RemoveListener<GetLocalLeaderboardEvent>(HandleEvent);
        }

        private void HandleEvent(GetAllianceLeaderBoardEvent e)
        {
        }

        private void HandleEvent(GetDailyLocalLeaderboardEvent e)
        {
            // The callback flag is true only for RequestResult.Success. The returned data is
            // forwarded whatever the result, so the receiver must read the flag first.
            MessageHandler.Instance.SendOperation(new GetDailyLocalBoardRequest((result, common) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success, common);
            }));
        }

        private void HandleEvent(GetDailyGlobalLeaderboardEvent e)
        {
            MessageHandler.Instance.SendOperation(new GetDailyGlobalBoardRequest((result, common) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success, common);
            }));
        }

        private void HandleEvent(GetFriendLeaderboardEvent e)
        {
            // The friend board's response data is passed on as received, with the same success
            // flag as the other boards.
            MessageHandler.Instance.SendOperation(new GetFriendBoardRequest((result, commons) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success, commons);
            }));
        }

        private void HandleEvent(GetGlobalLeaderboardEvent e)
        {
            // The global and local board handlers differ only in the request type they send.
            MessageHandler.Instance.SendOperation(new GetGlobalBoardRequest((result, common) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success, common);
            }));
        }

        private void HandleEvent(GetLocalLeaderboardEvent e)
        {
            MessageHandler.Instance.SendOperation(new GetLocalBoardRequest((result, common) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success, common);
            }));
        }
    }
}
