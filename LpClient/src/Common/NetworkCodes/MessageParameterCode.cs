namespace Common.NetworkCodes
{
    /// <summary>
    /// Byte keys of the unit and edit-mode requests' parameters. Type and TargetId keep the numbers
    /// of the same keys in ParameterCode; the others take numbers that neither ParameterCode nor
    /// ClientParameterCode uses.
    /// </summary>
    public enum MessageParameterCode : byte
    {
        Type = (byte)ParameterCode.Type,
        TargetId = (byte)ParameterCode.TargetId,
        OtherEntityId = 20,
        EntityIds = 21,
        Date = 22,
        UnitCreationCommons = 23,
        UnitXpCost = 24
    }
}
