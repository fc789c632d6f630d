/*
 * Queues relic introductions for galaxy objects and collects the ones that have ended. Enqueuing
 * adds a RelicIntroductionModule component to the relic's object and queues it. Starting runs the
 * front entry without removing it, so callers dequeue separately once it is done.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using CommonData;

  using UnityEngine;

  public class RelicIntroductionManager
  {
    #region Fields

    private readonly Queue<RelicIntroductionModule> _relicIntroductions = new Queue<RelicIntroductionModule>();

    private readonly List<RelicIntroductionModule> _endedRelicIntroduction = new List<RelicIntroductionModule>();
    #endregion

    #region Public methods

    public void TryEnqueueRelic(GalaxyObject parentObject)
    {
      Guid relicId = parentObject.Data.TargetId;
      Transform relicTransform = parentObject.OverriddenGraphics.transform;

      bool introductionEnqueued = _relicIntroductions.Any(relicIntroduction => relicIntroduction.RelicId == relicId);
      bool introductionSeen = RelicIntroductionStatusLogic.IsRelicSeen(relicId);
      bool isPartOfOwnAlliance = parentObject.Data.IsPartOfOwnAlliance;

      // A relic is queued only when its id isn't already queued, its introduction hasn't been
      // seen, and it belongs to the player's own alliance.
      if (!introductionEnqueued && !introductionSeen && isPartOfOwnAlliance)
      {
        var relicIntroductionModule = parentObject.gameObject.AddComponent<RelicIntroductionModule>();
        relicIntroductionModule.Init(parentObject, relicTransform, relicId, this);
        _relicIntroductions.Enqueue(relicIntroductionModule);
      }
    }

    public RelicIntroductionModule TryDequeueIntroduction()
    {
      return _relicIntroductions.Count > 0 ? _relicIntroductions.Dequeue() : null;
    }

    public void TryStartRelicIntroduction(Action onIntroductionDone)
    {
      if (_relicIntroductions.Count > 0)
      {
        // Peek leaves the entry at the front, so calling again calls StartIntroduction on the same
        // entry until TryDequeueIntroduction removes it.
        RelicIntroductionModule next = _relicIntroductions.Peek();
        next.StartIntroduction(onIntroductionDone);
      }
    }

    public void CollectEndedIntroduction(RelicIntroductionModule relicIntroductionModule)
    {
      _endedRelicIntroduction.Add(relicIntroductionModule);
    }

    public RelicIntroductionModule[] GetEndedIntroductions()
    {
      // Returns a copy, so callers cannot change the collected list.
      return _endedRelicIntroduction.ToArray();
    }

    #endregion
  }
}
