using System.Text.RegularExpressions;

namespace Common.TextFilters
{
    /// <summary>
    /// Checks chat messages against the length limit and masks profanities of the global list and
    /// of the chat language with asterisks. Whole words are matched, case ignored.
    /// </summary>
    public class ChatFilter
    {
        private readonly int _maxLength;
        private readonly Regex _profanityPattern;

        public ChatFilter(int maxLength, string[] profanities)
        {
            _maxLength = maxLength;
            _profanityPattern = BuildPattern(profanities);
        }

        /// <summary>
        /// A message is valid when it holds more than white space and, with a limit configured,
        /// is not longer than it.
        /// </summary>
        public bool CheckIfValid(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return false;
            }
            return _maxLength <= 0 || message.Length <= _maxLength;
        }

        public string CleanMessage(string message)
        {
            if (_profanityPattern == null || string.IsNullOrEmpty(message))
            {
                return message;
            }
            return _profanityPattern.Replace(message, match => new string('*', match.Length));
        }

        private static Regex BuildPattern(string[] profanities)
        {
            if (profanities == null)
            {
                return null;
            }
            var alternatives = new System.Collections.Generic.List<string>();
            foreach (var word in profanities)
            {
                if (!string.IsNullOrWhiteSpace(word))
                {
                    alternatives.Add(Regex.Escape(word.Trim()));
                }
            }
            if (alternatives.Count == 0)
            {
                return null;
            }
            return new Regex(@"\b(?:" + string.Join("|", alternatives) + @")\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }
    }
}
