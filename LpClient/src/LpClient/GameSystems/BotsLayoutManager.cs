/*
 * Looks up bot base layouts from the config. Initialize must run first: it groups the layouts by
 * bot level and indexes them by Guid id and by human id. A level pick initializes the random
 * generator with the given seed before choosing an index. Campaign steps whose target is an
 * Overseer yield that target's layout id or buildings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Constants.Campaign;
using Common.Logic;
using Common.MathUtils;
using LpClient.Utility.Generic;
using Random = Common.MathUtils.Random;

namespace LpClient.GameSystems
{
    public class BotsLayoutManager : Singleton<BotsLayoutManager>
    {
        private Dictionary<int, List<BotsLayoutConstant>> _botsLayoutLevelCache;
        private Dictionary<Guid, BotsLayoutConstant> _botsLayoutIdCache; 
        private Dictionary<string, Guid> _botsHumanIdCache;
        private Random _random;

        public void Initialize()
        {
            _botsLayoutLevelCache = new Dictionary<int, List<BotsLayoutConstant>>();
            _botsLayoutIdCache = new Dictionary<Guid, BotsLayoutConstant>();
            _botsHumanIdCache = new Dictionary<string, Guid>();
            _random = new Random();

            foreach (var layout in Conf.Instance.BotsConstant.BotsLayouts)
            {
                var level = layout.BotLevel;
                // Each level's list is filtered from the full config once, the first time that
                // level appears. A duplicate id or human id makes Dictionary.Add throw.
                if (!_botsLayoutLevelCache.ContainsKey(level))
                {
                    var layouts = Conf.Instance.BotsConstant.BotsLayouts
                        .Where(b => b.BotLevel == level).ToList();
                    _botsLayoutLevelCache.Add(level, layouts);
                }
                var id = new Guid(layout.Layout.Id);
                _botsLayoutIdCache.Add(id, layout);
                _botsHumanIdCache.Add(layout.Layout.HumanId, id);
            }
        }

        public BotsLayoutConstant GetBotsLayout(Guid botsLayoutId)
        {
            if (_botsLayoutIdCache.ContainsKey(botsLayoutId))
            {
                return _botsLayoutIdCache[botsLayoutId];
            }

            // An unknown id falls back to the first configured layout.
            return Conf.Instance.BotsConstant.BotsLayouts[0];
        }

        public Guid GetBotsLayout(int level, int botsSeed)
        {
            _random.Initialize(botsSeed);

            if (_botsLayoutLevelCache.ContainsKey(level))
            {
                // The index is drawn from zero up to the level's count. A layout with an empty id
                // is passed over in favour of the fallback below.
                var idx = _random.Next(0, _botsLayoutLevelCache[level].Count);
                if (idx < _botsLayoutLevelCache[level].Count 
                    && !string.IsNullOrEmpty(_botsLayoutLevelCache[level][idx].Layout.Id))
                {
                    return _botsHumanIdCache[_botsLayoutLevelCache[level][idx].Layout.HumanId];
                }
            }
            // The fallback uses the first layout of level 0, so level 0 must exist in the config
            // for this lookup to find a key.
            return _botsHumanIdCache[_botsLayoutLevelCache[0][0].Layout.HumanId];
        }

        private OverseerTargetConstant GetOverseerTarget(int campaignStep)
        {
            var info = CampaignStepLogic.GetCampaignStepConstant(campaignStep);
            // Steps whose target is not an Overseer give null.
            if (info.TargetType != Common.Constants.Campaign.Enum.CampaignTargetType.Overseer)
            {
                return null;
            }
            return info.OverseerTarget;
        }

        public Guid GetOverseerLayoutId(int campaignStep)
        {
            var overseerTarget = GetOverseerTarget(campaignStep);
            if (overseerTarget == null)
            {
                // When the step has no Overseer target, step 0's target is used instead, so step 0
                // must itself target an Overseer.
                const int defaultIndex = 0;
                return new Guid(GetOverseerTarget(defaultIndex).Layout.Id);
            }
            return new Guid(overseerTarget.Layout.Id);
        }

        /// <summary>
        /// Same fallback as GetOverseerLayoutId, but returns the layout's buildings rather than its
        /// id.
        /// </summary>
        public BuildingLayoutConstant[] GetOverseerLayout(int campaignStep)
        {
            var overseerTarget = GetOverseerTarget(campaignStep);
            if (overseerTarget == null)
            {
                const int defaultIndex = 0;
                return GetOverseerTarget(defaultIndex).Layout.Buildings;
            }
            return overseerTarget.Layout.Buildings;
        }
    }
}
