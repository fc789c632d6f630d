/*
 * Exposes name length constants, a localization package and a name filter for user creation.
 */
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
}
