// Stand-in for the MiniJSON copy that ships inside the OneSignal SDK (OneSignalPush.MiniJSON.Json);
// it writes JSON as MiniJSON.Json does, so it hands over to it.
namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return global::MiniJSON.Json.Serialize(obj);
        }
    }
}
