// Stand-in for the Tenjin attribution SDK: one instance per API key; connects and events go nowhere.
using System.Collections.Generic;

public abstract class BaseTenjin
{
    public string apiKey { get; internal set; }

    public abstract void Connect();

    public abstract void SendEvent(string eventName);

    public abstract void SendEvent(string eventName, string eventValue);

    public abstract void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature);
}

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        BaseTenjin instance;
        if (!_instances.TryGetValue(apiKey, out instance))
        {
            // Every key gets a do-nothing instance here, whereas the Tenjin SDK creates a
            // platform-specific instance that reports to its service.
            instance = new OfflineTenjin { apiKey = apiKey };
            _instances[apiKey] = instance;
        }
        return instance;
    }

    class OfflineTenjin : BaseTenjin
    {
        public override void Connect() { }

        public override void SendEvent(string eventName) { }

        public override void SendEvent(string eventName, string eventValue) { }

        public override void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature) { }
    }
}
