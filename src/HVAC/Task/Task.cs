using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HVAC.Task
{
    /// <summary>
    /// Starts its actions with its TaskData and raises TaskUpdated each time one more of them is
    /// completed.
    /// </summary>
    public class Task : MonoBehaviour
    {
        public TaskData taskData;
        [SerializeField] private List<TaskAction> taskActions;
        public event Action<Task> TaskUpdated;
        private int completedActions;

        private void Start()
        {
            foreach (var action in taskActions)
            {
                action.Initialize(taskData);
            }
        }

        private void Update()
        {
            int completed = taskActions.Count(action => action.IsCompleted);
            if (completed > completedActions)
            {
                completedActions = completed;
                TaskUpdated?.Invoke(this);
            }
        }
    }
}
