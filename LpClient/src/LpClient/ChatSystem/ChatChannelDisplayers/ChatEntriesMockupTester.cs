/*
 * A Unity test component that fills an AbstractCollectionEntries displayer with sample chat data.
 * Awake installs a logger factory and a configuration whose chat message limit is 40. OnEnable
 * builds one shared list of alliance event adapters parsed from JSON strings and plain chat
 * messages, then rewrites every timestamp. Update redraws that list when A is pressed, and when S
 * is pressed it puts a new message at the front and redraws. Unity runs OnEnable before the first
 * Update, so the list exists before any key press reaches Update.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Logging;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid;
using UnityEngine;
using IxneBex.Logging.Common;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public class ChatEntriesMockupTester : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; DisplayMockupData uses it without a null check.
        /// </summary>
        public AbstractCollectionEntries Displayer;
        /// <summary>
        /// After OnEnable this list is ordered newest first, and the S key keeps that order.
        /// </summary>
        private List<ChatMessageBase> _entryData; 


        private void Awake()
        {
            // Unity calls Awake before OnEnable on the same component, so logging and
            // configuration are in place before the adapters below are built.
            LogManager.SetLoggerFactory(new UnityLoggerFactory());

            Common.Constants.Conf.SetConfiguration(new Configuration());
            // ChatMessageMaxLength is the only field set; other StringLengthConstant fields keep
            // their defaults.
            Common.Constants.Conf.Instance.StringLengthConstant = new StringLengthConstant() { ChatMessageMaxLength = 40 };
        }


        private void OnEnable()
        {
            // Seventeen event adapters are parsed from JSON strings and five chat messages follow,
            // which gives 22 entries before the loop below.
            _entryData = new List<ChatMessageBase>
            {
                new AllianceGemDonationPushMessageAdapter("{\"Name\":\"Dood\", \"DonationId\":\"\", \"PlayerId\":\"\", \"GemCount\":\"2\"}"),
                new DefenderStationRaidLostPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"2\", \"StationId\":\"\", \"Value\":\"100\"}"),
                new ActivateRelicPushMessageAdapter("{\"Name\":\"Dood\", \"RelicType\":\"1\", \"RelicId\":\"\"}"),
                new DeactivateRelicPushMessageAdapter("{\"Name\":\"Dood\", \"RelicType\":\"1\", \"RelicId\":\"\"}"),
                new ActivateStationPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"3\", \"StationId\":\"\", \"Value\":\"100\"}"),
                new DeactivateStationPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"4\", \"StationId\":\"\", \"Value\":\"100\"}"),
                new PlayerDemotedPushMessageAdapter("{\"Name\":\"Dood\", \"TargetName\":\"Target_Dood\", \"TargetPlayerId\":\"\", \"Role\":\"1\"}"),
                new PlayerJoinedPushMessageAdapter("{\"Name\":\"Dood\", \"PlayerId\":\"\"}"),
                new PlayerLeftPushMessageAdapter("{\"Name\":\"Dood\", \"PlayerId\":\"\"}"),
                new PlayerPromotedPushMessageAdapter("{\"Name\":\"Dood\", \"TargetName\":\"Target_Dood\", \"TargetPlayerId\":\"\", \"Role\":\"1\"}"),
                new RaidStartedPushMessageAdapter("{\"Name\":\"Dood\", \"PlayerId\":\"\"}"),
                new RelicAcquiredPushMessageAdapter("{\"Name\":\"Dood\", \"RelicType\":\"1\", \"RelicId\":\"\"}"),
                new RelicSoldPushMessageAdapter("{\"Name\":\"Dood\", \"RelicType\":\"1\", \"RelicId\":\"\"}"),
                new RelicStolenPushMessageAdapter("{\"Name\":\"Dood\", \"RelicType\":\"1\", \"RelicId\":\"\"}"),
                new StationBuildFinishedPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"2\", \"StationId\":\"\", \"Value\":\"100\"}"),
                new StationBuildStartedPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"2\", \"StationId\":\"\", \"Value\":\"100\"}"),
                new StationRepairStartedPushMessageAdapter("{\"Name\":\"Dood\", \"StationType\":\"2\", \"StationId\":\"\", \"Value\":\"100\"}"),

                new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000001",
                    Message = "hi 2",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(90)
                },
                new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000002",
                    Message = "hi 3",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(80)
                },
                new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000003",
                    Message = "hi 3",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(80)
                },
                new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000004",
                    Message = "hi 3",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(80)
                },
                new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000005",
                    Message = "hi 3",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(80)
                }

            };


            // Adds 50 more chat messages, for 72 entries in all. Ticks appends i as text, so i = 3
            // gives "100000053", not a numeric sum.
            for (int i = 0; i < 50; i++)
            {
                _entryData.Add(new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000005" + i,
                    Message = "hi" + i,
                    Name = "dood",
                    Timestamp = DateTime.UtcNow - TimeSpan.FromSeconds(80)
                });
            }

            // Replaces every timestamp set above: entry i becomes now minus 10·i seconds, so index
            // 0 is newest and index 71 is 710 seconds old.
            for (int i = 0; i < _entryData.Count; i++)
            {
                var chatPushMessageAdapter = _entryData[i];
                chatPushMessageAdapter.Timestamp = DateTime.UtcNow -
                                                   TimeSpan.FromSeconds(10 * i);
            }
        }

        private void Update()
        {
            // GetKeyDown is true only on the frame the key goes down, so each press draws once.
            if (Input.GetKeyDown(KeyCode.A))
            {
                DisplayMockupData(_entryData);
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                // Reverse, Add and Reverse again put the new message at index 0, ahead of the
                // older entries. Its Ticks value "10000001" repeats the first chat entry's value.
                _entryData.Reverse();
                _entryData.Add(new ChatPushMessageAdapter()
                {
                    PlayerId = Guid.Empty,
                    Ticks = "10000001",
                    Message = "hi 2",
                    Name = "dood",
                    Timestamp = DateTime.UtcNow
                });
                _entryData.Reverse();

                DisplayMockupData(_entryData);
            }
        }

        private void DisplayMockupData(List<ChatMessageBase> data)
        {
            // Each call passes the whole list rather than only new items, so existing entries are
            // cleared before it is drawn again.
            Displayer.ClearEntries();
            Displayer.DisplayCollection(data);
        }
    }
}
