/*
 * Bundles the three dependencies the user-creation controller reads: the string length limits
 * taken from the configuration, the localization package and the name filter. The constructor sets
 * them once, and afterwards they are only readable through IUserCreateModel.
 */
using Common.Constants;
using Common.Localization;
using Common.TextFilters;

namespace LpClient.Mvc
{
    public interface IUserCreateModel
    {
        StringLengthConstant StringLengthConstant { get; }

        ILocalizationPackage LocalizationPackage { get; }

        INameFilter NameFilter { get; }
    }

    public class UserCreateModel : IUserCreateModel
    {
        public UserCreateModel(Configuration configuration, ILocalizationPackage package, INameFilter nameFilter)
        {
            StringLengthConstant = configuration.StringLengthConstant;
            LocalizationPackage = package;
            NameFilter = nameFilter;
        }

        public StringLengthConstant StringLengthConstant { get; private set; }

        public ILocalizationPackage LocalizationPackage { get; private set; }

        public INameFilter NameFilter { get; private set; }
    }
}
