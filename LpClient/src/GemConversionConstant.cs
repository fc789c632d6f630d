/*
 * Declared in the global namespace, this XML-serialized entry holds paired cost and value mark
 * arrays for time, credit and material, plus an instant building speedup time in seconds.
 */
using SubServerCommon.Utilities;
using CommonData.TypeEnums;

public class GemConversionConstant : ConfigBase {

    public GemConversionConstant()
    {
    }

    public int[] TimeCostMarks { get; set; }

    public int[] TimeValueMarks { get; set; }

    public int[] CreditCostMarks { get; set; }

    public int[] CreditValueMarks { get; set; }

    public int[] MaterialCostMarks { get; set; }

    public int[] MaterialValueMarks { get; set; }

    public int BuildingInstantSpeedupTimeSeconds { get; set; }

}
