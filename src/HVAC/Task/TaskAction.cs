using UnityEngine;

namespace HVAC.Task
{
    /// <summary>
    /// One step of a Task; the Task hands it its TaskData in Initialize.
    /// </summary>
    public abstract class TaskAction : MonoBehaviour
    {
        public bool IsCompleted { get; protected set; }
        public TaskState State { get; protected set; }

        public abstract void Initialize(TaskData taskData);
        public abstract void TaskActionCompleted();
    }
}
