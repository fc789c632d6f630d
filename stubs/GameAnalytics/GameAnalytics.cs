// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK.GameAnalytics), beside the SDK's enums in
// src/GameAnalyticsSDK: events and dimensions are accepted and sent nowhere.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void SetCustomId(string userId) { }

        public static void SetCustomDimension01(string customDimension) { }

        public static void SetCustomDimension02(string customDimension) { }

        public static void NewDesignEvent(string eventName) { }

        public static void NewDesignEvent(string eventName, float eventValue) { }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) { }
    }
}
