/*
 * Works out unit training durations and completion times from each unit type's BuildTime, indexed
 * by unit level and read as seconds. Time still remaining is converted into gem costs through one
 * shared GemConversionLogic instance.
 */
using System;
using Common.Constants;
using Common.Logic.GemConversion;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

public class UnitTrainingCalculator
{
    public UnitTrainingCalculator()
    {
    }

    public static TimeSpan GetTrainingTime(IUnitData unit)
    {
        return TimeSpan.FromSeconds(Conf.Instance.GetUnitConstant((UnitType) (int) unit.Type).BuildTime[(int) unit.Level]);
    }

    public static DateTime GetTrainingCompletionTimeStamp(IUnitData unit)
    {
        return unit.BuildTimeStamp + GetTrainingTime(unit);
    }

    public static DateTime GetTrainingCompletionTimeStampForAllBarracks(UnitCommon[] trainingUnits)
    {
        // An empty array returns 1900-01-01, and completions earlier than that never replace it.
        DateTime lastDateTime = new DateTime(1900, 1, 1);
        if (trainingUnits.Length > 0)
        {
            foreach (UnitCommon unit in trainingUnits)
            {
                DateTime unitTrainCompleteTimeStamp = GetTrainingCompletionTimeStamp(unit);
                if (unitTrainCompleteTimeStamp > lastDateTime)
                {
                    lastDateTime = unitTrainCompleteTimeStamp;
                }
            }
        }

        return lastDateTime;
    }

    public static int GetGemCostForSpeedUp(IUnitData[] units, DateTime instantCompleteTime)
    {
        var timeOfDifferenceAsSeconds = 0;
        DateTime lastComplete = FindLastCompleteTime(units);
        if (lastComplete != DateTime.MinValue)
        {
            // Seconds from instantCompleteTime to the latest completion: a completion at 10:05
            // with an instant time of 10:00 gives 300. With no units the latest time stays
            // MinValue and 0 seconds are converted.
            timeOfDifferenceAsSeconds = Convert.ToInt32((lastComplete - instantCompleteTime).TotalSeconds);
        }

        return _gemConversionLogic.TimeSecondsToGem(timeOfDifferenceAsSeconds);
    }

    public static int GetInstantCompleteCost(IUnitData unitData, DateTime instantCompleteTime)
    {
        // Units not currently building cost nothing to complete.
        if (!unitData.IsBuilding) return 0;
        
        var unitConstant = Conf.Instance.GetUnitConstant(unitData.Type);
        // Training is taken to start at the build stamp, so only the time left is charged; a stamp
        // 30 s past the instant time adds 30 s.
        var trainingStart = unitData.BuildTimeStamp;
        var trainFinish = trainingStart.AddSeconds(unitConstant.BuildTime[(int) unitData.Level]);
        // Convert.ToInt32 rounds halves to even, so 29.5 s becomes 30 and 30.5 s also becomes 30.
        var timeOfDifferenceAsSeconds = Convert.ToInt32((trainFinish - instantCompleteTime).TotalSeconds);
        return _gemConversionLogic.TimeSecondsToGem(timeOfDifferenceAsSeconds);
    }

    private static DateTime FindLastCompleteTime(IUnitData[] units)
    {
        // Uses the same completion formula as GetTrainingCompletionTimeStamp. Starting at MinValue
        // means an empty array returns MinValue, which GetGemCostForSpeedUp checks for.
        var lastComplete = DateTime.MinValue;
        foreach (IUnitData unitData in units)
        {
            UnitConstant unitConstant = Conf.Instance.GetUnitConstant(unitData.Type);
            DateTime trainComplete = unitData.BuildTimeStamp.AddSeconds(unitConstant.BuildTime[(int)unitData.Level]);
            if (trainComplete > lastComplete)
            {
                lastComplete = trainComplete;
            }
        }

        return lastComplete;
    }

    /// <summary>
    /// Created once by the static initializer and reused by both gem-cost methods.
    /// </summary>
    private static GemConversionLogic _gemConversionLogic = new GemConversionLogic();
}
