/*
 * Keeps the toolbox's drag items in step with collectable tool tasks and reacts to dragging. Awake
 * gathers every CollectableToolTask in the scene. Start subscribes to task completion and to each
 * drag item's begin and end events, then sets each drag item by whether the task of the same name
 * is complete. A drag dims the toolbox, and a successful drop raises OnDragDropSuccess and can
 * hide it.
 */
using HVAC.Task.DragDrop;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System.Collections.Generic;

public class ToolboxManager : MonoBehaviour
{
    private List<CollectableToolTask> collectableTools = new List<CollectableToolTask>();

    public List<DragItem> dragItems = new List<DragItem>();
    public CanvasGroup toolboxCanvasGroup;

    public UnityEvent OnDragDropSuccess;

    private void Awake()
    {
        collectableTools = FindObjectsByType<CollectableToolTask>(FindObjectsInactive.Include, FindObjectsSortMode.None).ToList();
    }

    void Start()
    {
        SubscribeCollectTool();
        CheckToEnableTools();
    }

    void OnDestroy()
    {
        UnSubscribe();
    }

    private void SubscribeCollectTool()
    {
        foreach (var item in collectableTools)
        {
            // Tasks already complete at start are not listened to, because the sync in Start sets
            // their tools.
            if (item != null && item.taskData != null && !item.taskData.isTaskCompleted)
            {
                item.toolTasksCompleted.AddListener(OnToolTasksCompleted);
            }
        }

        foreach (var item in dragItems)
        {
            if (item != null)
            {
                item.OnDragBegin.AddListener(OnDragStart);
                item.OnDragEnd.AddListener(OnDragEnd);
            }
        }
    }

    private void UnSubscribe()
    {
        foreach (var item in collectableTools)
        {
            if (item != null && item.taskData != null)
            {
                item.toolTasksCompleted.RemoveListener(OnToolTasksCompleted);
            }
        }

        foreach (var item in dragItems)
        {
            if (item != null)
            {
                item.OnDragBegin.RemoveListener(OnDragStart);
                item.OnDragEnd.RemoveListener(OnDragEnd);
            }
        }
    }

    private void OnToolTasksCompleted()
    {
        // Any single task completing re-runs the full sync over all tasks.
        CheckToEnableTools();
    }

    private void CheckToEnableTools()
    {
        foreach (var item in collectableTools)
        {
            if (item != null && item.taskData != null)
            {
                // The task name must equal a drag item's itemName exactly, and isActive is the
                // task's completion flag.
                SetToolActiveByName(item.taskData.taskName, item.taskData.isTaskCompleted);
            }
        }
    }

    private void OnDragStart(DragItem dragItem)
    {
        FadeOutExcept(dragItem);
    }

    private void OnDragEnd(DragItem dragItem)
    {
        if (dragItem.isDragDropSucess)
        {
            Debug.Log("OnDragEnd1");
            OnDragDropSuccess?.Invoke();
            // The flag is cleared so the next drag end is not taken as another success.
            dragItem.isDragDropSucess = false;
            if (!dragItem.onSucessKeepToolBoxEnable)
            {
                Debug.Log("OnDragEnd2");
                // Hides the whole toolbox unless the dropped item asks to keep it open.
                this.gameObject.SetActive(false);
            }
        }
        FadeInAll();
    }

    public void FadeOutExcept(DragItem activeItem)
    {
        if (toolboxCanvasGroup != null)
        {
            // The whole group is dimmed, not single items.
            toolboxCanvasGroup.alpha = 0.4f;
        }
    }

    public void FadeInAll()
    {
        if (toolboxCanvasGroup != null)
        {
            toolboxCanvasGroup.alpha = 1f;
        }
    }

    public void SetToolActiveByName(string toolName, bool isActive)
    {
        foreach (var d_item in dragItems)
        {
            // Only the first item with a matching name is updated; no match logs a warning.
            if (d_item.itemName == toolName)
            {
                d_item.UpdateDragItem(isActive);
                return;
            }
        }

        Debug.LogWarning($"Tool with name '{toolName}' not found in dragItems.");
    }
}
