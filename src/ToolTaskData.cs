/*
 * Tool task asset with no fields beyond TaskData; CollectableToolTask marks it complete.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ToolTaskData", menuName = "Task System/Tool Task Data")]
public class ToolTaskData : TaskData
{
}
