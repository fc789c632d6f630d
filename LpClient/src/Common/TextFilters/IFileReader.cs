/*
 * Supplies two raw text sources as strings: profanities and a default localization package.
 */
namespace Common.TextFilters
{
    public interface IFileReader
    {
        string GetProfanities();
        string GetDefaultLocalizationPackage();
    }
}
