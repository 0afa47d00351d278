/*
 * Three task states, from not started through in progress to completed.
 */
namespace HVAC.Task
{
    public enum TaskState
    {
        NotStarted,
        InProgress,
        Completed
    }
}
