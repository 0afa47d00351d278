/*
 * UI task asset that adds a description and a keywords string to the shared TaskData fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UITaskData", menuName = "Task System/UI Task Data")]
public class UITaskData : TaskData
{
    public string Description;
    public string KeyWords;
}
