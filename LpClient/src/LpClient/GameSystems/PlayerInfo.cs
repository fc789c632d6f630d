/*
 * Holds one player's data in a PlayerCommon and raises game events when it changes. Most property
 * setters write through to that object and fire PlayerInfoChangeEvent only when the value differs.
 * TotalXP always fires and may also fire a level-up, while CurrentCampaignStep fires a
 * galaxy-position event instead. Events about the local player are gated by IsOwnPlayer, which
 * compares Id with the cached own player. The resource methods add rewards clamped to the own
 * player's storage limits, spend resources capped at what is held, and split building costs
 * between resources and gems.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using Common.ExtensionMethods;
using Common.Logic;
using SubServerCommon.Data.ProcessData;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class PlayerInfo : IPlayerData
    {
        /// <summary>
        /// Resolves a level from total XP. Both the Level getter and level-up detection use it.
        /// </summary>
        private IPlayerLevelLogic _playerLevelLogic;

        /// <summary>
        /// A public field, not a property, so it is not part of the backing data and fires no
        /// event.
        /// </summary>
        public GalaxyObjectType Type = GalaxyObjectType.Player;

        /// <summary>
        /// Backing store for every data property. GetData hands out this same instance.
        /// </summary>
        private readonly PlayerCommon _data = new PlayerCommon();
        /// <summary>
        /// One instance, reused by the GalaxyPositionData getter.
        /// </summary>
        private readonly GalaxyPositionData _galaxyPositionData = new GalaxyPositionData();

        public PlayerInfo()
        {
            _playerLevelLogic = new PlayerLevelLogic();
        }

        #region Player data

        public Guid Id
        {
            get { return _data.Id; }
            set
            {
                // AssertEquals boxes both values, so the check is by value: assigning the same
                // Guid again fires no event.
                if (!AssertEquals(_data.Id, value))
                {
                    _data.Id = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public Guid AllianceId
        {
            get { return _data.AllianceId; }
            set
            {
                if (!AssertEquals(_data.AllianceId, value))
                {
                    _data.AllianceId = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int NameSuffix
        {
            get { return _data.NameSuffix; }
            set
            {
                if (!AssertEquals(_data.NameSuffix, value))
                {
                    _data.NameSuffix = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public string Name
        {
            get { return _data.Name; }
            set
            {
                // A null current name makes AssertEquals return false, so setting null over null
                // still counts as a change and fires the event.
                if (!AssertEquals(_data.Name, value))
                {
                    _data.Name = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public string FullNameWithSuffix
        {
            get
            {
                // Joins name and suffix with a dot. For example, Name "Nova" and NameSuffix 12
                // give "Nova.12", and a null name gives ".12".
                return Name + "." + NameSuffix;
            }
        }

        public int Credit
        {
            get { return _data.Credit; }
            set
            {
                if (!AssertEquals(_data.Credit, value))
                {
                    _data.Credit = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int Alloy
        {
            get { return _data.Alloy; }
            set
            {
                if (!AssertEquals(_data.Alloy, value))
                {
                    _data.Alloy = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int Plastic
        {
            get { return _data.Plastic; }
            set
            {
                if (!AssertEquals(_data.Plastic, value))
                {
                    _data.Plastic = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int Exo
        {
            get { return _data.Exo; }
            set
            {
                if (!AssertEquals(_data.Exo, value))
                {
                    _data.Exo = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int Gems
        {
            get { return _data.Gems; }
            set
            {
                if (!AssertEquals(_data.Gems, value))
                {
                    _data.Gems = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public byte Color
        {
            get { return _data.Color; }
            set
            {
                if (!AssertEquals(_data.Color, value))
                {
                    _data.Color = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int TotalXP
        {
            get { return _data.TotalXP; }
            set
            {
                // There is no equality check here, so every assignment runs the level-up check and
                // then fires PlayerInfoChangeEvent, even when the XP is unchanged.
                var previousXP = _data.TotalXP;

                _data.TotalXP = value;

                FirePlayerLevelUpEvent(previousXP, _data.TotalXP);

                FirePlayerInfoChangeEvent();
            }
        }

        public int Level
        {
            // The getter derives the level from TotalXP and ignores the stored Level. Only the
            // setter writes that stored value, and GetData exposes it.
            get { return _playerLevelLogic.ResolveLevel(_data.TotalXP); }
            set
            {
                if (!AssertEquals(_data.Level, value))
                {
                    _data.Level = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public DateTime LastCapturedTime
        {
            get { return _data.LastCapturedTime; }
            set
            {
                if (!AssertEquals(_data.LastCapturedTime, value))
                {
                    _data.LastCapturedTime = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }
        public int CurrentBoonLevel
        {
            get { return _data.CurrentBoonLevel; }
            set
            {
                if (!AssertEquals(_data.CurrentBoonLevel, value))
                {
                    _data.CurrentBoonLevel = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public DateTime LastBoonUpdateTime
        {
            get { return _data.LastBoonUpdateTime; }
            set
            {
                if (!AssertEquals(_data.LastBoonUpdateTime, value))
                {
                    _data.LastBoonUpdateTime = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int Score
        {
            get { return _data.Score; }
            set
            {
                if (!_data.Score.Equals(value))
                {
                    _data.Score = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }
        public void AddAchievementPoints(int scoreIncrement)
        {
            // This goes through the Score setter, so a change event fires only when the increment
            // is non-zero. The achievement event fires with the raw increment in every case.
            Score += scoreIncrement;
            Events.Fire(new AchievementPointsChangedEvent(scoreIncrement));
        }

        public DateTime LastRingChangedTime
        {
            get { return _data.LastRingChangedTime; }
            set
            {
                if (!AssertEquals(_data.LastRingChangedTime, value))
                {
                    _data.LastRingChangedTime = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public GalaxyPositionData GalaxyPositionData
        {
            get
            {
                // The shared instance is refreshed from the current data on each get, so a caller
                // that keeps the returned object sees it change on the next get.
                _galaxyPositionData.ClusterId = this.ClusterId;
                _galaxyPositionData.AreaId = this.AreaId;
                _galaxyPositionData.Slot = this.GalaxySlotNumber;
                return _galaxyPositionData;
            }
        }

        public Guid ClusterId
        {
            get { return _data.ClusterId; }
            set
            {
                if (!AssertEquals(_data.ClusterId, value))
                {
                    _data.ClusterId = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int AreaId
        {
            get { return _data.AreaId; }
            set
            {
                if (!AssertEquals(_data.AreaId, value))
                {
                    _data.AreaId = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int GalaxySlotNumber
        {
            get { return _data.GalaxySlotNumber; }
            set
            {
                if (!AssertEquals(_data.GalaxySlotNumber, value))
                {
                    _data.GalaxySlotNumber = value;

                    FirePlayerInfoChangeEvent();
                }
            }
        }

        public int CurrentCampaignStep
        {
            get { return _data.CurrentCampaignStep; }
            set
            {
                // Unlike the other setters, this one fires no PlayerInfoChangeEvent. Only a change
                // to the own player requests an overseer position update.
                if (_data.CurrentCampaignStep != value)
                {
                    _data.CurrentCampaignStep = value;
                    if (IsOwnPlayer)
                    {
                        Events.Fire(new OverseerGalaxyPositionShouldChangeEvent());
                    }
                }
            }
        }

        /// <summary>
        /// Going through the setters means the first non-default values fire change events while
        /// converting. IsOwnPlayer is judged against Id. TotalXP is assigned before Id, so the
        /// new object's XP going up from 0 is no level-up of the own player.
        /// </summary>
        public static implicit operator PlayerInfo(PlayerCommon c)
        {
            // Id is set earlier in this list than CurrentCampaignStep. So a converted object whose
            // Id matches the cached own player fires the galaxy-position event when a non-zero
            // CurrentCampaignStep is assigned.
            var player = new PlayerInfo
            {
                TotalXP = c.TotalXP,
                Id = c.Id,
                AllianceId = c.AllianceId,
                Alloy = c.Alloy,
                AreaId = c.AreaId,
                ClusterId = c.ClusterId,
                Color = c.Color,
                Credit = c.Credit,
                CurrentBoonLevel = c.CurrentBoonLevel,
                CurrentCampaignStep = c.CurrentCampaignStep,
                Exo = c.Exo,
                GalaxySlotNumber = c.GalaxySlotNumber,
                Gems = c.Gems,
                LastBoonUpdateTime = c.LastBoonUpdateTime,
                LastCapturedTime = c.LastCapturedTime,
                LastRingChangedTime = c.LastRingChangedTime,
                Level = c.Level,
                Name = c.Name,
                NameSuffix = c.NameSuffix,
                Plastic = c.Plastic,
                Score = c.Score
            };
            return player;
        }

        #endregion Player data

        #region Data Converters

        public PlayerCommon GetData()
        {
            // Returns the live backing object, so writes through it skip the setters and fire no
            // events.
            return _data;
        }

        #endregion Data Converters

        #region Resources Logic

        public ResourceGroupCommon GetResources()
        {
            // Returns a new snapshot of the four storable resources; gems and score are not part
            // of it.
            return new ResourceGroupCommon()
            {
                Credit = Credit, 
                Plastic = Plastic, 
                Alloy = Alloy, 
                Exo = Exo
            };
        }

        public bool HasEnoughResources(ResourceGroupCommon cost)
        {
            var resources = this;

            // True only when each of the four resources covers its cost. For example, Credit 100
            // against a cost of 120 gives false. Gems are not checked.
            return !(resources.Credit - cost.Credit < 0 || resources.Plastic - cost.Plastic < 0 || resources.Alloy - cost.Alloy < 0 ||
                     resources.Exo - cost.Exo < 0);
        }

        public void GainResource(IResourceGroup resource)
        {
            ModifyResources(resource);
        }

        public void AddRewards(RewardData[] rewards)
        {
            foreach (var reward in rewards)
            {
                // Each reward gets its own group, so each ModifyResources call carries at most one
                // non-zero resource.
                var rewardResource = new ResourceGroupCommon();
                var rewardType = reward.RewardType;

                switch (rewardType)
                {
                    case RewardType.Credit:
                        rewardResource.Credit += reward.Amount;
                        break;
                    case RewardType.Plastic:
                        rewardResource.Plastic += reward.Amount;
                        break;
                    case RewardType.Alloy:
                        rewardResource.Alloy += reward.Amount;
                        break;
                    case RewardType.Exo:
                        rewardResource.Exo += reward.Amount;
                        break;
                    // Gems and Score go through their setters directly and are not clamped to
                    // storage.
                    case RewardType.Gem:
                        Gems += reward.Amount;
                        break;
                    case RewardType.Score:
                        Score += reward.Amount;
                        break;
                    default:
                        break;
                }
                
                // This runs for every reward, including gems, score and unknown types whose group
                // is all zero. Even an all-zero group still clamps each held resource to the
                // current storage limit.
                ModifyResources(rewardResource);
            }
        }

        public void UseResourcesAndGems(ResourceGroupCommon resourceCost, ResourceUseType resourceUseType, int gemsAmountBuyWithGems = 0)
        {
            ResourceGroupConstant resource;
            var usedGem = 0;
            // Reset spends only the given gem amount, and Working takes the full cost from
            // resources. Building lets ExpendablesLogic split the cost into a resource part and a
            // gem count. Any other type spends nothing.
            if (resourceUseType == ResourceUseType.Reset)
            {
                usedGem = gemsAmountBuyWithGems;
                resource = new ResourceGroupConstant();
            }
            else if (resourceUseType == ResourceUseType.Working)
            {
                resource = resourceCost.ToResourceGroupConstant();
            }
            else if (resourceUseType == ResourceUseType.Building)
            {
                Expendables expendables = ExpendablesLogic.SolveExpendables(resourceCost, this);
                resource = expendables.ResourceGroupCommon.ToResourceGroupConstant();
                usedGem = expendables.Gems;
            }
            else resource = new ResourceGroupConstant();

            if (usedGem > 0)
            {
                Gems -= usedGem;
            }
            // LoseResource caps each loss at what is held, so a cost above the stock empties that
            // resource rather than taking it below zero.
            LoseResource(resource);
        }

        private void ModifyResources(IResourceGroup resource)
        {
            // The limits come from the own player's buildings, whichever player this object holds.
            var maxResourceGroup = ClientCache.OwnBuildingManager.OwnPlayerMaxStorage;
            // Each total is clamped to the range 0 to the limit. For example, Credit 300 plus a
            // reward of 250 with a limit of 500 gives 500.
            Credit = Mathf.Clamp(Credit + resource.Credit, 0, maxResourceGroup.Credit);
            Plastic = Mathf.Clamp(Plastic + resource.Plastic, 0, maxResourceGroup.Plastic);
            Alloy = Mathf.Clamp(Alloy + resource.Alloy, 0, maxResourceGroup. Alloy);
            Exo = Mathf.Clamp(Exo + resource.Exo, 0, maxResourceGroup.Exo);
        }

        public ResourceGroupCommon LoseResource(IResourceGroup resource)
        {
            // Takes the smaller of the request and the stock. For example, with Credit 40, a
            // request of 100 removes 40 and leaves 0.
            var creditLoss = Math.Min(resource.Credit, Credit);
            Credit -= creditLoss;

            var plasticLoss = Math.Min(resource.Plastic, Plastic);
            Plastic -= plasticLoss;

            var alloyLoss = Math.Min(resource.Alloy, Alloy);
            Alloy -= alloyLoss;

            var exoLoss = Math.Min(resource.Exo, Exo);
            Exo -= exoLoss;

            // Returns what was actually removed, which can be less than what was requested.
            return new ResourceGroupCommon
            {
                Credit = creditLoss,
                Plastic = plasticLoss,
                Alloy = alloyLoss,
                Exo = exoLoss
            };
        }

        #endregion Resources Logic

        #region Event stuff

        private void FirePlayerInfoChangeEvent()
        {
            // IsOwnPlayer is judged at firing time against the current Id.
            Events.Fire(new PlayerInfoChangeEvent { IsOwnPlayer = IsOwnPlayer });
        }

        private void FirePlayerLevelUpEvent(int previousXp, int currentXp)
        {
            // Only the own player can level up here. The event fires only when the resolved level
            // rises, so XP gained within one level fires nothing.
            if (IsOwnPlayer)
            {
                var previousLevel = _playerLevelLogic.ResolveLevel(previousXp);
                var currentLevel = _playerLevelLogic.ResolveLevel(currentXp);

                if (previousLevel < currentLevel)
                {
                    Events.Fire(new PlayerLevelUpEvent());
                }
            }
        }

        private bool IsOwnPlayer
        {
            // False while no own player is cached; otherwise true when the Ids match.
            get { return ClientCache.OwnPlayer != null && ClientCache.OwnPlayer.Id == this.Id; }
        }
        #endregion Event stuff

        #region Helpers
        private bool AssertEquals(object o, object o2)
        {
            // A null first argument always counts as unequal. Otherwise object.Equals on the boxed
            // values decides, so for example 5 and 5 are equal.
            if (o == null) return false;
            return o.Equals(o2);
        }

        #endregion Helpers
    }
}
