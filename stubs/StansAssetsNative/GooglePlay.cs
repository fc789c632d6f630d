// Stand-in for Android Native's Google Play front (GooglePlayManager, GooglePlayUtils): the player is never
// signed in; loads answer at once with a failed result.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;

public enum GPAchievementState
{
    STATE_UNLOCKED = 0,
    STATE_REVEALED = 1,
    STATE_HIDDEN = 2,
}

public class GPAchievement
{
    public string Id;
    public GPAchievementState State = GPAchievementState.STATE_HIDDEN;
}

public class GooglePlayResult : Result
{
    public GooglePlayResult(string error) : base(error) { }
}

public class GP_AdvertisingIdLoadResult : Result
{
    public GP_AdvertisingIdLoadResult(string error) : base(error) { }

    public string id;
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    const string NotSignedIn = "Google Play is not available";

    public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };

    readonly Dictionary<string, GPAchievement> _achievements = new Dictionary<string, GPAchievement>();

    public void LoadAchievements()
    {
        ActionAchievementsLoaded(new GooglePlayResult(NotSignedIn));
    }

    public GPAchievement GetAchievement(string id)
    {
        GPAchievement achievement;
        if (!_achievements.TryGetValue(id, out achievement))
        {
            achievement = new GPAchievement { Id = id };
            _achievements[id] = achievement;
        }
        return achievement;
    }

    /// <summary>
    /// Unlocks nothing, so GetAchievement keeps reporting STATE_HIDDEN for this id, where Android
    /// Native unlocks it on Google Play.
    /// </summary>
    public void UnlockAchievementById(string id) { }

    public void ShowAchievementsUI() { }
}

public class GooglePlayUtils : Singleton<GooglePlayUtils>
{
    public static event Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded = delegate { };

    public void GetAdvertisingId()
    {
        ActionAdvertisingIdLoaded(new GP_AdvertisingIdLoadResult("Advertising id is not available"));
    }
}
