/*
 * Abstract base asset for every kind of task, holding an identifier, a name, points and status
 * flags. Since tasks are shared assets, every component that references the same asset reads and
 * writes the same flags.
 */
using UnityEngine;

public abstract class TaskData : ScriptableObject
{
    public string taskID;
    public string taskName;
    public int points;
    public bool isTaskCompleted;
    public bool isSaved;
    public bool isSkipped;
    public bool isFailed;
    public bool isTimeOut;
}
