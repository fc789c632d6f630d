/*
 * Gives one modifier type its numbers for a given planet level. Each property finds the config
 * entry for the type and indexes that property's array by planet level. The entry is looked up
 * again on every access and never cached.
 */
using System.Linq;
using Combat;
using Common.Constants;
using Common.Constants.CombatModifiers;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

public class ModifierModel
{
    private readonly CombatModifierType _modifierType;
    private readonly int _planetLevel;

    public ModifierModel(CombatModifierType modifierType, int planetLevel)
    {
        _modifierType = modifierType;
        _planetLevel = planetLevel;
    }

    private CombatModifierConstant Constant
    {
        // First throws InvalidOperationException if the config has no entry for this type.
        get { return Conf.Instance.CombatModifierConstants.First(m => m.Type == _modifierType); }
    }

    public int Damage
    {
        // Here, as in the other properties without a fallback, a missing array or a planet level
        // past its end throws instead of returning a default.
        get { return Constant.Damage[_planetLevel]; }
    }

    public int DamageIncrease
    {
        get { return Constant.DamageIncrease[_planetLevel]; }
    }

    public FInt DurationSeconds
    {
        get
        {
            // This array is optional: if it is missing or too short for the level, a warning is
            // logged and five seconds are used.
            if (Constant.DurationSeconds != null && Constant.DurationSeconds.Length > _planetLevel)
                return new FInt(Constant.DurationSeconds[_planetLevel]);
            CombatLog.Warning("Duration not found from config");
            return new FInt(5);
        }
    }

    public FInt ExplosionRange
    {
        get { return new FInt(Constant.ExplosionRange[_planetLevel]); }
    }

    public FInt Radius
    {
        get { return new FInt(Constant.Radius[_planetLevel]); }
    }

    public int HealAmount
    {
        get { return Constant.HealAmount[_planetLevel]; }
    }

    public FInt HealInterval
    {
        get
        {
            // If this array is missing or too short, the interval falls back to one second with a
            // warning.
            if (Constant.HealInterval != null && Constant.HealInterval.Length > _planetLevel)
                return new FInt(Constant.HealInterval[_planetLevel]);
            CombatLog.Warning("HealInterval not found from config");
            return new FInt(1);
        }
    }
}
