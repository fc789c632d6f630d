// Stand-in for iOS Native's Game Center front (GameCenterManager and its results): the player is never
// signed in; authentication and loads answer at once with a failed result.
using System;
using System.Collections.Generic;
using SA.Common.Models;

public class GK_Player
{
    public string Id;
}

public class GK_AchievementTemplate
{
    public string Id;
    public float Progress;
}

public class GK_PlayerSignatureResult : Result
{
    public GK_PlayerSignatureResult(string error) : base(error) { }

    public string PublicKeyUrl;
    public byte[] Signature;
    public byte[] Salt;
    public long Timestamp;
}

public static class GameCenterManager
{
    const string NotSignedIn = "Game Center is not available";

    static readonly Dictionary<string, GK_AchievementTemplate> _achievements = new Dictionary<string, GK_AchievementTemplate>();

    public static event Action<Result> OnAuthFinished = delegate { };
    public static event Action<GK_PlayerSignatureResult> OnPlayerSignatureRetrieveResult = delegate { };
    public static event Action<Result> OnAchievementsLoaded = delegate { };

    public static bool IsInitialized { get; private set; }

    public static bool IsPlayerAuthenticated
    {
        get { return false; }
    }

    public static GK_Player Player
    {
        get { return null; }
    }

    public static void Init()
    {
        IsInitialized = true;
        OnAuthFinished(new Result(NotSignedIn));
    }

    public static void RetrievePlayerSignature()
    {
        OnPlayerSignatureRetrieveResult(new GK_PlayerSignatureResult(NotSignedIn));
    }

    public static void LoadAchievements()
    {
        OnAchievementsLoaded(new Result(NotSignedIn));
    }

    public static GK_AchievementTemplate GetAchievement(string id)
    {
        GK_AchievementTemplate achievement;
        if (!_achievements.TryGetValue(id, out achievement))
        {
            achievement = new GK_AchievementTemplate { Id = id };
            _achievements[id] = achievement;
        }
        return achievement;
    }

    /// <summary>
    /// Sends nothing and leaves the template from GetAchievement with its Progress unchanged, where
    /// iOS Native submits the progress to Game Center.
    /// </summary>
    public static void SubmitAchievement(float percent, string id) { }

    public static void ShowAchievements() { }
}
