using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// Lines spoken by one character in a dialogue. Character is an enum and is not turned into a key.
    /// </summary>
    public class DialogEntry
    {
        public CharacterType Character { get; set; }
        public string[] Messages { get; set; }
    }
}
