/*
 * Storage environments numbered from 1; every name after TestRemote is an alias sharing its
 * target's value.
 */
namespace TableStorageAccess
{
    public enum StorageEnvironmentType
    {
        Development = 1, //dev
        Production = 2, //prod
        Test = 3, //test
        Local = 4, // sajat local
        /// <summary>
        /// Implicitly 5, one past Local.
        /// </summary>
        TestRemote,
        PRODUCTION = Production,
        DEV = Development,
        PROD = Production,
        TEST = Test,
        Dev = Development
    }
}
