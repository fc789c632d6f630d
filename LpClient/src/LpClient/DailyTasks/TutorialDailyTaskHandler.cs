/*
 * Runs the daily tasks shown during the tutorial from locally persisted progress rather than a
 * server task list. Initialize loads each tutorial task through TaskDataPersistence, completes the
 * first drone task if it is not done yet, signals initialization and then sends any completion
 * requests queued earlier. Each completion is reported to the server, and the local record is
 * saved only when the server responds.
 */
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums.DailyTasks;
using Combat.Network.Requests;
using Combat.Network.Requests.DailyTasks;
using Common.Constants;
using LpClient.Network.PhotonEngine;

namespace LpClient.DailyTasks
{
    // only handles tutorial daily tasks
    public sealed class TutorialDailyTaskHandler : DailyTaskHandler
    {
        /// <summary>
        /// Completion requests raised before initialization; Initialize sends them and then empties
        /// the list.
        /// </summary>
        private readonly List<NetworkRequestBase> _pendingRequests = new List<NetworkRequestBase>();

        public override void Initialize()
        {
            CurrentDailyTasks.Clear();

            // fetch persisted daily tasks stuff.
            var tutorialDailyTasks = Conf.Instance.DailyTasksConstant.TutorialDailyTasks;
            if (tutorialDailyTasks != null)
            {
                foreach (var dailyTaskConstant in tutorialDailyTasks)
                {
                    var persistedData = new TaskDataPersistence(dailyTaskConstant.DailyTaskType);
                    var dailyTaskCommon = persistedData.Load();
                    var taskData = new DailyTaskData(dailyTaskConstant, dailyTaskCommon);
                    CurrentDailyTasks.Add(taskData);
                    AddDailyTasksShownToday(taskData);
                }
            } 
                
            // assume first drone building already done in tutorial.
            var firstDrone = GetTaskDataOfType(DailyTaskType.FirstDrone);
            // The tutorial is taken to have built a drone already, so this task is completed here
            // rather than through play.
            if (!firstDrone.IsCompleted)
            {
                TaskCompleteAddProgress(DailyTaskType.FirstDrone);
            }            
            FireInitialized();

            // send the pending requests.
            foreach (var pendingRequest in _pendingRequests)
            {
                // Sent after FireInitialized, so queued completions go out once listeners know the
                // handler is ready.
                MessageHandler.Instance.SendOperation(pendingRequest);
            }
            _pendingRequests.Clear();
        }

        protected override void ProcessTaskJustCompleted(DailyTaskData taskData)
        {
            var request = new CompleteTutorialDailyTasksRequest(new[] { taskData.TaskConstant.DailyTaskType }, s =>
            {
                // Saving happens only inside the response callback, so a request that gets no
                // response leaves the saved progress unchanged.
                var persistence = new TaskDataPersistence(taskData.TaskConstant.DailyTaskType);
                persistence.Save(taskData.TaskCommon);
            });

            if (IsInitialized)
            {
                MessageHandler.Instance.SendOperation(request);
            }
            else
            {
                _pendingRequests.Add(request);
            }
        }
    }
}
