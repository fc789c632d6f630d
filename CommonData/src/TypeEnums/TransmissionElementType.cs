/*
 * Transmission element kinds numbered 0 to 8 by position; none is an alias, so Empty (0) and NONE
 * (6) differ.
 */
namespace CommonData.TypeEnums {
    public enum TransmissionElementType
    {
        Empty,
        LinkButton,
        TimeleftLabel,
        UNDEFINED,
        SYSTEM_LEVEL,
        GLOBAL,
        NONE,
        RESOURCE,
        TRANSMISSION,
    }
}
