using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace DemoScripts
{
    /// <summary>
    /// Manages multiple timers and their corresponding close buttons.
    /// Ensures only one timer runs at a time.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        /// <summary>
        /// The timers, closeButtons and buttons lists are read by the same index and have to be
        /// ordered the same way.
        /// </summary>
        [SerializeField] private List<CountDownTimer> timers = new List<CountDownTimer>(); // Stores all timers
        [SerializeField] private List<GameObject> closeButtons = new List<GameObject>(); // Stores close buttons
        [SerializeField] private List<QAProgressBar> qAProgressBars = new List<QAProgressBar>();
        // Buttons that start timers: 
        public Button[] buttons;
        private int activeTimerIndex = -1; // Tracks the active timer index

        void Start()
        {
            HideAllCloseButtons();
            InitializeButtons();
            InitializeCloseButtons();
        }


        void InitializeButtons()
        {
            // Link all buttons to timers
            for (int i = 0; i < buttons.Length; i++)
            {
                // Local copy of variable to ensure correct index is captured in lambda expressions
                // If you're in a for or foreach loop and using a variable inside a lambda expression, 
                // the same variable may be shared across all lambda instances.
                // This means that when the loop finishes, all lambda instances will reference the last value of i, 
                // rather than capturing the value of i at the time the lambda expression was created.
                int buttonIndex = i;
                if (buttons[buttonIndex] != null)
                {
                    buttons[buttonIndex].onClick.AddListener(() => HandleButtonClick(buttonIndex));
                }
            }
        }
        void InitializeCloseButtons()
        {
            // Link all close buttons to their respective timers
            for (int i = 0; i < closeButtons.Count; i++)
            {
                // Local copy of variable to ensure correct index is captured in lambda expressions
                // If you're in a for or foreach loop and using a variable inside a lambda expression, 
                // the same variable may be shared across all lambda instances.
                // This means that when the loop finishes, all lambda instances will reference the last value of i, 
                // rather than capturing the value of i at the time the lambda expression was created.
                int buttonIndex = i;

                if (closeButtons[buttonIndex] != null)
                {
                    // Each close button object needs a Button component to be wired.
                    var button = closeButtons[buttonIndex].GetComponent<Button>();
                    button.onClick.AddListener(() => HandleCloseButtonClick(buttonIndex));
                }
            }
        }

        void HandleButtonClick(int index)
        {
            // Hide close button if another task is in progress
            if (activeTimerIndex != -1 && activeTimerIndex != index)
            {
                closeButtons[activeTimerIndex].SetActive(false);
                timers[activeTimerIndex].timerIsRunning = false;
            }

            // Set the new active timer
            activeTimerIndex = index;
            timers[index].timerIsRunning = true;
            closeButtons[index].SetActive(true);
        }

        void HandleCloseButtonClick(int index)
        {
            // Closing does not clear activeTimerIndex, so the next click on another button hides
            // this close button again, which has no effect.
            closeButtons[index].SetActive(false);
            timers[index].StopTimer();
        }

        void HideAllCloseButtons()
        {
            foreach (GameObject obj in closeButtons)
            {
                obj.SetActive(false);
            }
        }
    }
}
