/*
 * Fills one task row from a DailyTaskData: localized short and long text with placeholders filled
 * in, base and bonus points, and which completion marker shows. DisplayData takes an object to fit
 * ICollectionEntry and leaves the row unchanged for anything that is not a DailyTaskData.
 */
using System.Collections.Generic;
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.DailyTasks
{
    public class DailyTaskEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel TaskDescription;
        public UILabel TaskExtraDescription;
        public UILabel TaskPoint;
        public UILabel TaskBonusPoint;
        public Transform TaskBonusContainer;
        public Transform TaskCompleted;
        public Transform TaskIncomplete;
        
        private DailyTaskData _data;
        
        public void DisplayData(object o)
        {
            if (o is DailyTaskData)
            {
                _data = (DailyTaskData)o;
                if (_data != null)
                {
                    // Read on every call, so a changed multiplier shows on the next redraw.
                    DailyTasksConstant constant = Conf.Instance.DailyTasksConstant;
                    // The multiplier applies only to tasks flagged with the first-three bonus;
                    // others use 1.
                    float firstThreeBonus = (_data.BonusReceived) ? constant.FirstThreeTasksScoreMultiplier : 1f;
                    // Fills the CompletionsNeeded and X placeholders; the "#" format turns a zero
                    // into an empty string.
                    Dictionary<string, string> dict = new Dictionary<string, string>
                                                      {
                                                          { "CompletionsNeeded", _data.TaskConstant.CompletionsNeeded.ToString("#") },
                                                          { "X", _data.TaskConstant.X.ToString("#") }
                                                      };
                    TaskDescription.text = StringLogic.ProcessConstantString(_data.Localization.ShortText, dict);
                    TaskExtraDescription.text = StringLogic.ProcessConstantString(_data.Localization.LongDescription, dict);
                    // Base points are the reward category's integer value, with no multiplier.
                    TaskPoint.text = "+" + ((int)_data.TaskConstant.RewardCategory).ToString("0");
                    // Shows only the extra points: with category 10 and multiplier 1.5 the base
                    // label is +10 and the bonus +5.
                    TaskBonusPoint.text = "+" + ((int)((int)_data.TaskConstant.RewardCategory * (firstThreeBonus - 1f))).ToString("0");
                    // Unflagged tasks still get "+0" in the bonus label; this container uses the
                    // same flag as the multiplier to show or hide the bonus.
                    TaskBonusContainer.SetState(_data.BonusReceived);
                    TaskCompleted.SetState(_data.IsCompleted);
                    TaskIncomplete.SetState(!_data.IsCompleted);
                }
            }
        }
    }
}
