using System.Linq;
using Common.Constants;
using Common.Enum;

namespace Common.TextFilters
{
    /// <summary>
    /// Builds the name and chat filters from the string filter configuration given to Initialize
    /// and the length limits of the loaded configuration. Before Initialize the filters know no
    /// profanities or reserved names.
    /// </summary>
    public class FilterFactory
    {
        private static FilterFactory _instance;

        private StringFilterConstant _filterConstant;

        public static FilterFactory Instance
        {
            get { return _instance ?? (_instance = new FilterFactory()); }
        }

        public void Initialize(StringFilterConstant filterConstant)
        {
            _filterConstant = filterConstant;
        }

        public NameFilter CreatePlayerNameFilter()
        {
            var lengths = GetLengths();
            return new NameFilter(lengths != null ? lengths.PlayerNameMinLength : 1,
                lengths != null ? lengths.PlayerNameMaxLength : 0, GetReservedNames(), GetAllProfanities());
        }

        public NameFilter CreateAllianceNameFilter()
        {
            var lengths = GetLengths();
            return new NameFilter(lengths != null ? lengths.AllianceNameMinLength : 1,
                lengths != null ? lengths.AllianceNameMaxLength : 0, GetReservedNames(), GetAllProfanities());
        }

        /// <summary>
        /// Chat is masked with the global list and the list of the given language only.
        /// </summary>
        public ChatFilter CreateChatFilter(Language language)
        {
            var lengths = GetLengths();
            var profanities = GetGlobalProfanities();
            if (_filterConstant != null)
            {
                profanities = profanities.Concat(_filterConstant.GetLanguageFilterConstant(language).Profanities ?? new string[0]).ToArray();
            }
            return new ChatFilter(lengths != null ? lengths.ChatMessageMaxLength : 0, profanities);
        }

        private static StringLengthConstant GetLengths()
        {
            return Conf.IsConfigLoaded ? Conf.Instance.StringLengthConstant : null;
        }

        private string[] GetReservedNames()
        {
            return _filterConstant != null && _filterConstant.ReservedNames != null ? _filterConstant.ReservedNames : new string[0];
        }

        private string[] GetGlobalProfanities()
        {
            return _filterConstant != null && _filterConstant.GlobalProfanities != null ? _filterConstant.GlobalProfanities : new string[0];
        }

        /// <summary>
        /// Names are seen by players of every language, so every language's list applies to them.
        /// </summary>
        private string[] GetAllProfanities()
        {
            var profanities = GetGlobalProfanities();
            if (_filterConstant != null && _filterConstant.LanguageFilterConstants != null)
            {
                profanities = profanities.Concat(_filterConstant.LanguageFilterConstants
                    .Where(constant => constant.Profanities != null)
                    .SelectMany(constant => constant.Profanities)).ToArray();
            }
            return profanities;
        }
    }
}
