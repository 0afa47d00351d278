/*
 * Decides when a tool counts as unlocked: every task in a required list must be complete, and each
 * optional group must have at least one option whose tasks are all complete. Start subscribes
 * OnTaskUpdated to the TaskUpdated event of every listed task that is not yet complete, but only
 * when taskData is set and not already marked complete. Each update re-checks the whole
 * requirement. The first time it holds, the component unsubscribes, marks its ToolTaskData
 * complete and raises toolTasksCompleted. If every listed task is already complete at Start,
 * nothing is subscribed and the event is not raised from this component.
 */
using System.Collections.Generic;
using HVAC.Task;
using UnityEngine;
using UnityEngine.Events;

public class CollectableToolTask : MonoBehaviour
{
    [Header("<color=red>ToolTaskData Please add Name </color>")]
    public ToolTaskData taskData;
    /// <summary>
    /// Holds the task lists that are checked. Its lists are read without null checks, so both must
    /// be assigned (empty is fine).
    /// </summary>
    public ToolUnlockRequirement unlockRequirement;
    public UnityEvent toolTasksCompleted;

    private void Start()
    {
        if (taskData != null && !taskData.isTaskCompleted) 
        {
        SubscribeToTasks();
        }
    }

    private void SubscribeToTasks()
    {
        foreach (var task in unlockRequirement.requiredTasks)
        {
            // Already completed tasks are skipped because their updates cannot change the outcome.
            if (task.taskData.isTaskCompleted == false)
            {
                task.TaskUpdated += OnTaskUpdated;
            }
        }

        foreach (var group in unlockRequirement.optionalTaskGroups)
        {
            foreach (var option in group.taskOptions)
            {
                foreach (var task in option.tasks)
                {
                    if (task.taskData.isTaskCompleted == false)
                    {
                        task.TaskUpdated += OnTaskUpdated;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the same lists as SubscribeToTasks but removes the handler from every task. Removing a
    /// handler that was never added leaves a C# event unchanged.
    /// </summary>
    private void UnsubscribeFromTasks()
    {
        foreach (var task in unlockRequirement.requiredTasks)
        {
            task.TaskUpdated -= OnTaskUpdated;
        }
        foreach (var group in unlockRequirement.optionalTaskGroups)
        {
            foreach (var option in group.taskOptions)
            {
                foreach (var task in option.tasks)
                {
                    task.TaskUpdated -= OnTaskUpdated;
                }
            }
        }
    }

    /// <summary>
    /// The updated task itself is ignored, because the full requirement is re-evaluated on every
    /// update.
    /// </summary>
    private void OnTaskUpdated(Task task)
    {
        if (IsAllPrerequisiteTasksCompleted())
        {
            // Unsubscribing first means that later task updates no longer reach this handler, so
            // the completion event fires at most once per subscription.
            UnsubscribeFromTasks();
            taskData.isTaskCompleted = true;
            toolTasksCompleted?.Invoke();
        }
    }

    /// <summary>
    /// Returns true when all required tasks are complete and every optional group passes
    /// IsAnyOptionCompleted. Empty lists add no conditions, so with no required tasks and no groups
    /// the result is true.
    /// </summary>
    private bool IsAllPrerequisiteTasksCompleted()
    {
        foreach (var task in unlockRequirement.requiredTasks)
        {
            if (!task.taskData.isTaskCompleted)
            {
                return false;
            }
        }

        foreach (var group in unlockRequirement.optionalTaskGroups)
        {
            if (!IsAnyOptionCompleted(group.taskOptions))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// An option passes when none of its tasks is incomplete, so an option with no tasks passes,
    /// while a group with no options never passes. Example: options A = [t1, t2] and B = [t3] with
    /// only t3 complete: A fails at t1, B passes, and the method returns true.
    /// </summary>
    private bool IsAnyOptionCompleted(List<TaskOption> options)
    {
        foreach (var option in options)
        {
            bool isOptionCompleted = true;

            foreach (var task in option.tasks)
            {
                if (!task.taskData.isTaskCompleted)
                {
                    isOptionCompleted = false;
                    break;
                }
            }
            if (isOptionCompleted)
            {
                return true;
            }
        }
        return false;
    }

    [System.Serializable]
    public class ToolUnlockRequirement
    {
        public List<Task> requiredTasks;
        public List<OptionalTaskGroup> optionalTaskGroups;
    }

    [System.Serializable]
    public class OptionalTaskGroup
    {
        public List<TaskOption> taskOptions;
    }

    [System.Serializable]
    public class TaskOption
    {
        public List<Task> tasks; // Each option contains a group of tasks
    }
}
