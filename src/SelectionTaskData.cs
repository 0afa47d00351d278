/*
 * Selection task asset that adds only a count of selection objects to the shared TaskData fields.
 */
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(fileName = "SelectionTaskData", menuName = "Task System/Selection Task Data")]
public class SelectionTaskData : TaskData
{
   public int NoOfSelectionObjects;
}
