/*
 * Ties each task button to an index shared by parallel lists of timers, collapsed objects and
 * expanded objects. A click hides all expanded panels and opens the clicked one. It also restores
 * the previous task's collapsed object, stops that task's timer, and starts the clicked task's
 * timer. Pressing Q adds one step to the QA bar on the current task's expanded object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DemoScripts
{
    /// <summary>
    /// Manages multiple tasks with click-based collapsible UI.
    /// </summary>
    public class ProgressManager : MonoBehaviour
    {
        [SerializeField] private List<CountDownTimer> timers = new List<CountDownTimer>();
        public List<Button> tasks = new List<Button>();
        public List<GameObject> minGOs = new List<GameObject>();
        public List<GameObject> maxGOs = new List<GameObject>();

        public int currentTaskIndex = 0;
        public int maxTaskCount = 0;


        void Start()
        {
            Initialization();
            HideAllExpandedGOs();
        }

        void Initialization()
        {
            maxTaskCount = tasks.Count;
            for (int i = 0; i < tasks.Count; i++)
            {
                // Copies the loop index so each listener keeps its own task number instead of
                // sharing the loop variable.
                int taskIndex = i;
                if (tasks[taskIndex] != null)
                {
                    tasks[taskIndex].onClick.AddListener(() => HandleTaskClick(taskIndex));
                }
            }
        }

        void HandleTaskClick(int index)
        {
            Debug.Log("Task " + index + " clicked!");
            HideAllExpandedGOs();
            // Ensure proper structure
            if (minGOs[index] != null && maxGOs[index] != null)
            {
                // All expanded panels were just hidden, so this toggle turns the clicked one on.
                maxGOs[index].SetActive(!maxGOs[index].activeSelf);
            }

            // Close the previously open section
            if (currentTaskIndex != -1 && currentTaskIndex != index)
            {
                minGOs[currentTaskIndex].SetActive(true);
                maxGOs[currentTaskIndex].SetActive(false);
                timers[currentTaskIndex].StopTimer();
            }

            currentTaskIndex = index; // Update the active task index
            // Sets the flag directly rather than calling StartTimer, so the countdown continues
            // instead of resetting to its full length.
            timers[index].timerIsRunning = true;
        }

        void HideAllExpandedGOs()
        {
            foreach (GameObject obj in maxGOs)
            {
                obj.SetActive(false);
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                maxGOs[currentTaskIndex].gameObject.GetComponent<QAProgressBar>().AddProgress();
            }
        }
    }
}
