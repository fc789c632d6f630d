/*
 * Configuration of minimum and maximum lengths for alliance names and player names, plus a maximum
 * for chat messages and a minimum for friend queries.
 */
using SubServerCommon.Utilities;

public class StringLengthConstant : ConfigBase
{
    public StringLengthConstant() { }

    public int AllianceNameMinLength { get; set; }

    public int AllianceNameMaxLength { get; set; }

    public int PlayerNameMinLength { get; set; }

    public int PlayerNameMaxLength { get; set; }

    public int ChatMessageMaxLength { get; set; }

    public int FriendQueryMinLength { get; set; }
}
