/*
 * Listens for task requests on the channel while enabled and shows a requested UI task's
 * description; Completed hands the last requested task back to that channel.
 */
using TMPro;
using UnityEngine;

namespace HVAC.UI.Display
{
    /// <summary>
    /// Shows the description of the task requested on its channel and reports that task completed.
    /// </summary>
    public class UITaskDisplay : MonoBehaviour
    {
        [SerializeField] private TaskEventChannel taskEventChannel;
        [SerializeField] private TMP_Text descriptionText;
        private TaskData taskData;

        private void OnEnable()
        {
            taskEventChannel.OnTaskRequested += OnTaskRequested;
        }

        private void OnDisable()
        {
            taskEventChannel.OnTaskRequested -= OnTaskRequested;
        }

        private void OnTaskRequested(TaskData requestedTask)
        {
            taskData = requestedTask;
            // Other task data is still stored for Completed, but the text keeps its previous
            // description.
            if (requestedTask is UITaskData uiTaskData)
            {
                descriptionText.text = uiTaskData.Description;
            }
        }

        public void Completed()
        {
            taskEventChannel.CompleteTask(taskData);
        }
    }
}
