/*
 * Task action driven through a TaskEventChannel. Initialize stores the TaskData, raises a request
 * for it on the channel, subscribes to save, completion and skip, and enters InProgress. Channel
 * events for other TaskData are ignored. A matching completion moves the state to Completed, fires
 * onComplete and unsubscribes, while save and skip only fire their own events. Subscriptions are
 * also dropped when the component is disabled.
 */
using HVAC.Task;
using UnityEngine;
using UnityEngine.Events;

public class UITask : TaskAction
{
    [SerializeField] private UnityEvent onSave;
    [SerializeField] private UnityEvent onSkip;
    [SerializeField] private UnityEvent onComplete;
    [SerializeField] private TaskEventChannel taskEventChannel;
    private TaskData _taskData;

    private void OnDisable()
    {
        UnSubscribeEvents();
    }

    public override void Initialize(TaskData taskData)
    {
        // A missing channel logs an error, and the component stays uninitialized: no data is
        // stored and nothing is subscribed.
        if (isTaskEventChannelNull())
        {
            return;
        }
        _taskData = taskData;
        taskEventChannel.RequestTask(taskData);
        SubscribeEvents();
        State = TaskState.InProgress;
    }

    /// <summary>
    /// Like save and skip, completion counts only for this task's own TaskData.
    /// </summary>
    private void UITaskCompleted(TaskData taskData)
    {
        if (taskData != _taskData)
        {
            return;
        }
        // TaskActionCompleted runs first, so onComplete listeners run before isTaskCompleted is
        // set on the data.
        TaskActionCompleted();
        taskData.isTaskCompleted = true;
    }

    // Mark the Task as Completed
    public override void TaskActionCompleted()
    {
        // IsCompleted is set even when the state check below returns early, for example when the
        // method is called before Initialize.
        IsCompleted = true;
        // The state guard lets onComplete fire only once per InProgress period.
        if (State != TaskState.InProgress)
        {
            return;
        }

            State = TaskState.Completed;
           
           onComplete?.Invoke();

           //To avoid the invocation of the next runs of this task groups events will be unsubscribed when this task gets invoked onComplete
           UnSubscribeEvents();
    }

    public void SavedTask(TaskData taskData)
    {
        if (taskData != _taskData)
        {
            return;
        }
        onSave?.Invoke();
    }

    public void SkippedTask(TaskData taskData)
    {
        if (taskData != _taskData)
        {
            return;
        }
        onSkip?.Invoke();
    }

    private void SubscribeEvents()
    {
        taskEventChannel.OnTaskSaved += SavedTask;

        taskEventChannel.OnTaskCompleted += UITaskCompleted;

        taskEventChannel.OnTaskSkipped += SkippedTask;
    }

    private void UnSubscribeEvents()
    {
        if (isTaskEventChannelNull())
        {
            return;
        }
        taskEventChannel.OnTaskSaved -= SavedTask;

        taskEventChannel.OnTaskCompleted -= UITaskCompleted;

        taskEventChannel.OnTaskSkipped -= SkippedTask;
    }

    
    /// <summary>
    /// Returns true and logs an error when no channel is assigned; both Initialize and
    /// UnSubscribeEvents use it as a guard.
    /// </summary>
    private bool isTaskEventChannelNull()
    { 
        if (taskEventChannel == null)
        {
            Debug.LogError("TaskEventChannel reference missing in UITask");
            return true;
        }
        return false;
    }
}
