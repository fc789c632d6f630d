/*
 * Three relation states. The alias names share the Internal and External values.
 */
namespace LpClient.AllianceStation
{
    public enum AllianceState
    {
        Internal,
        External,
        NonAlliance,
        InYourAlliance = Internal,
        InOtherAlliance = External,
        Own = Internal,
    }
}
