/// <summary>
/// Kinds of health change; Damage is an alias with the same value as Damaged.
/// </summary>
public enum ExternalHealthModificationType
{
    Damaged,
    Healed,
    Damage = Damaged
}
