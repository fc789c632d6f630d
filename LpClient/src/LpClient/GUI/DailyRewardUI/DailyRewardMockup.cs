/*
 * Fills a daily reward button and a reward displayer with hard-coded sample rewards whenever the
 * object is enabled. OnEnable builds one currently available energy reward for the button and a
 * short list of resource and chest rewards. It also builds a longer list of chests separated by
 * invisible placeholders and passes both lists to the displayer. InitializeConfig builds a small
 * Configuration with a logger factory, planet resource capacities and daily reward constants, and
 * registers it through Conf.SetConfiguration.
 */
namespace LpClient.GUI.DailyRewardUI
{
    using System.Collections.Generic;
    using CommonData.TypeEnums;
    using DailyReward;
    using UnityEngine;
    using Common.Constants;
    using Common.Enum;
    using Logging;

    public class DailyRewardMockup : MonoBehaviour
    {
        public DailyRewardButton Button;
        public DailyRewardDisplayer Displayer;

        private void OnEnable()
        {
            // The same instance is given to the button and placed fourth in list x, so both show
            // one object.
            var reward = new DailyResourceRewardData(RewardType.Energy, 100, DailyRewardStatus.CurrentlyAvailable);

            // The viewed flag is cleared before the reward is set.
            Button.UnSetRewardViewed();
            Button.SetReward(reward);

            // Redeem:
            var x = new List<DailyRewardDataBase>
				{
					new DailyResourceRewardData(RewardType.Credit,  100, DailyRewardStatus.Redeemed),
					new DailyResourceRewardData(RewardType.Plastic, 100, DailyRewardStatus.Redeemed),
					new DailyResourceRewardData(RewardType.Dkg,     100, DailyRewardStatus.Missed),
					reward,
					new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Silver,		1, false),
				};

            // Invisible:
            var y = new List<DailyRewardDataBase>
			{
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.Missed, ChestType.Silver, 0, false), // MISSED
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Silver, 1, false), // Silver 1
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Gold, 2, false), // Gold 2
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Silver, 3, false), // Silver 3
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Silver, 4, false), // Silver 4
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),
				new DailyInvisibleRewardData(),


				new DailyChestRewardData(DailyRewardStatus.AvailableLater, ChestType.Event, 5, true), // Event 5
			};

            // Passes both lists and the value 8 to the displayer.
            Displayer.Display(x, y, 8);
        }

        private void InitializeConfig()
        {
            // The logger factory is set before the configuration is built.
            IxneBex.Logging.Common.LogManager.SetLoggerFactory(new UnityLoggerFactory());

            var configuration					= new Configuration();
            configuration.PlanetConstant		= new PlanetConstant();
            // Two capacity groups, each with 100 credit and 100 plastic.
            configuration.PlanetConstant.ResourceCapacity = new ResourceGroupConstant[2];
            configuration.PlanetConstant.ResourceCapacity[0] = new ResourceGroupConstant();
            configuration.PlanetConstant.ResourceCapacity[0].Credit = 100;
            configuration.PlanetConstant.ResourceCapacity[0].Plastic = 100;
            configuration.PlanetConstant.ResourceCapacity[1] = new ResourceGroupConstant();
            configuration.PlanetConstant.ResourceCapacity[1].Credit = 100;
            configuration.PlanetConstant.ResourceCapacity[1].Plastic = 100;
            configuration.DailyRewardConstant	= new DailyRewardConstant
            {
                Chests = new[]
	                {
		                ChestType.Silver,
		                ChestType.Silver,
		                ChestType.Silver,
		                ChestType.Silver,
		                ChestType.Gold,
		                ChestType.Event
	                },
                RewardAmounts = new[]
	                {
		                new DailyRewardAmountsConstant
						{ 
			                RewardAmounts = new[] 
				                {
					                new RewardTypeConstant
					                {
						                RewardType = RewardType.Credit,
						                Amount     = 10
					                },
					                new RewardTypeConstant
					                {
						                RewardType = RewardType.Plastic,
						                Amount     = 10
					                }
				                }
						},
		                new DailyRewardAmountsConstant 
						{ 
			                RewardAmounts = new[] 
				                { 
					                new RewardTypeConstant 
					                { 
						                RewardType = RewardType.Credit, 
										Amount     = 10 
					                }, 
					                new RewardTypeConstant 
					                { 
						                RewardType = RewardType.Plastic,
										Amount     = 10 
					                } 
				                } 
						} // 1
	                },
                RewardChances = new[]
	                {
		                new RewardTypeConstant
						{
							// Chances are stored in the Amount field: 50 for credit and 50 for
							// plastic.
							RewardType	= RewardType.Credit,
							Amount		= 50
						},
		                new RewardTypeConstant 
						{
							RewardType	= RewardType.Plastic,
							Amount		= 50
						}
	                }
            };

            // The configuration is registered only after every part of it has been assigned.
            Conf.SetConfiguration(configuration);
        }
    }
}
