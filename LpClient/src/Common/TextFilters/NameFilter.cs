using System;
using System.Linq;

namespace Common.TextFilters
{
    /// <summary>
    /// Checks a player or alliance name: not empty, within the length limits, only letters, digits,
    /// spaces and '_', '-', '.', not a reserved name and holding no profanity. Case is ignored.
    /// </summary>
    public class NameFilter : INameFilter
    {
        private readonly int _minLength;
        private readonly int _maxLength;
        private readonly string[] _reservedNames;
        private readonly string[] _profanities;

        public NameFilter(int minLength, int maxLength, string[] reservedNames, string[] profanities)
        {
            _minLength = minLength;
            _maxLength = maxLength;
            _reservedNames = reservedNames ?? new string[0];
            _profanities = profanities ?? new string[0];
        }

        public FilterErrorCode CheckIfNameAllowed(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return FilterErrorCode.Empty;
            }
            var trimmed = name.Trim();
            if (trimmed.Length < _minLength)
            {
                return FilterErrorCode.TooShort;
            }
            // A limit of zero or less means the configuration sets no upper bound.
            if (_maxLength > 0 && trimmed.Length > _maxLength)
            {
                return FilterErrorCode.TooLong;
            }
            if (trimmed.Any(c => !char.IsLetterOrDigit(c) && c != ' ' && c != '_' && c != '-' && c != '.'))
            {
                return FilterErrorCode.InvalidCharacter;
            }
            if (_reservedNames.Any(reserved => string.Equals(reserved, trimmed, StringComparison.OrdinalIgnoreCase)))
            {
                return FilterErrorCode.Profanity;
            }
            if (_profanities.Any(word => !string.IsNullOrEmpty(word) && trimmed.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return FilterErrorCode.Profanity;
            }
            return FilterErrorCode.Ok;
        }
    }
}
