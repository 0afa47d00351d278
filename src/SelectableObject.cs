/*
 * Task action for a clickable object. It ignores the mouse until Initialize gives it its TaskData,
 * and it ignores the mouse again once the action is complete. Any click completes the action, but
 * only an object flagged as correct also marks the task data complete. Completion can hide the
 * object, and it always raises onSelect.
 */
using HVAC.Task;
using UnityEngine;
using UnityEngine.Events;

public class SelectableObject : TaskAction
{
    [SerializeField] private UnityEvent onMouseEnter;
    [SerializeField] private UnityEvent onMouseExit;
    [SerializeField] private UnityEvent onSelect;

    [SerializeField] private bool isCorrectObject;

    /// <summary>
    /// The isInitialized check also stops _taskData from being read before Initialize has set it.
    /// </summary>
    [SerializeField] private bool isInitialized;

    [SerializeField] private bool isDisableOnComplete;
    private TaskData _taskData;
    public override void Initialize(TaskData taskData)
    {
        isInitialized = true;
        _taskData= taskData;  
    }
    public override void TaskActionCompleted()
    {
        IsCompleted = true;
        // The object is deactivated before onSelect is invoked, so listeners run with the object
        // already hidden.
        if(isDisableOnComplete)
        gameObject.SetActive(false);

        onSelect?.Invoke();
    }

    private void OnMouseEnter()
    {
        if (!isInitialized)
        {
            return;
        }
        if (IsCompleted)
        {
            return;
        }
        onMouseEnter?.Invoke();
    }

    private void OnMouseExit()
    {
        if (!isInitialized)
        {
            return;
        }
        if (IsCompleted)
        {
            return;
        }
        onMouseExit?.Invoke();
    }

    private void OnMouseDown()
    {
        if (!isInitialized)
        {
            return;
        }
        if (IsCompleted)
        {
            return;
        }
        // A wrong object still completes the action below, so one click of any kind ends the
        // selection, but the task is not marked complete.
        if (isCorrectObject == true) 
        {
            _taskData.isTaskCompleted = true;
        }
        TaskActionCompleted();
    }
}
