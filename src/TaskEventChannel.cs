/*
 * Asset used as a shared event hub for tasks: any holder of the asset can raise a request,
 * completion, save or skip for a TaskData, and every subscriber receives it. Each method only
 * raises its event, and it does nothing when no one is subscribed. UITask raises requests and
 * listens for save, completion and skip, then filters by its own TaskData.
 */
using HVAC.Task;
using UnityEngine;

[CreateAssetMenu(fileName = "TaskEventChannel", menuName = "Task System/Task Event")]
public class TaskEventChannel : ScriptableObject
{
    public event System.Action<TaskData> OnTaskRequested;
    public event System.Action<TaskData> OnTaskCompleted;
    public event System.Action<TaskData> OnTaskSaved;
    public event System.Action<TaskData> OnTaskSkipped;

    public void RequestTask(TaskData taskData)
    {
        OnTaskRequested?.Invoke(taskData);
    }

    public void CompleteTask(TaskData taskData) 
    {
        OnTaskCompleted?.Invoke(taskData);
    }

    public void SaveTask(TaskData taskData)
    {
        OnTaskSaved?.Invoke(taskData);
    }

    public void SkippedTask(TaskData taskData)
    {
        OnTaskSkipped?.Invoke(taskData);
    }
}
