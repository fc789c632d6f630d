namespace LpClient.Combat.UI
{
    /// <summary>
    /// A key and value pair held by reference, so a search that finds nothing gives null
    /// (SquadButtonManager orders squads as squad number to portal id with it).
    /// </summary>
    public class ReferenceKeyValuePair<TKey, TValue>
    {
        public ReferenceKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; private set; }

        public TValue Value { get; private set; }
    }
}
