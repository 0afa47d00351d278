/*
 * Asset that holds a list of task assets and looks one up by its taskName. List.Find returns the
 * first match, so with duplicate names the earliest entry wins, and it returns null when nothing
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TaskDataManager", menuName = "Task System/Task Data Manager")]
public class TaskDataManager : ScriptableObject
{
    public List<TaskData> taskDatas = new List<TaskData>();
    public TaskData GetTaskData(string taskName)
    {
        return taskDatas.Find(task => task.taskName == taskName);
    }
}
