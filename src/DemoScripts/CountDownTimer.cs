/*
 * Drives one on-screen clock in one of two modes fixed in Start from the serialized type: a
 * countdown from a configured number of seconds, or a count upward. Update ticks the countdown
 * only while timerIsRunning is set by StartTimer, ResumeTimer or another script, and ticks the
 * count-up every frame in global mode. The countdown shows mm:ss and a fill image that shrinks and
 * turns from green to red. When it reaches zero it stops itself and raises onTimerCompleted.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DemoScripts
{
    /// <summary>
    /// Manages local timers and also global timer. The global timer runs when the enum type is set to global.
    /// </summary>
    public class CountDownTimer : MonoBehaviour
    {
        [Header("Timer Settings")]
        [SerializeField] private float localTimerLeft = 300.0f;
        /// <summary>
        /// Starting value of the count-up in seconds; it grows by the frame time each frame in
        /// global mode.
        /// </summary>
        [SerializeField] private float globalGameTimer = 1f;
        [SerializeField] private TextMeshProUGUI timeText; // Assign in Inspector
        public bool timerIsRunning = false;

        [Header("Visual Progress")]
        [SerializeField] private Image backgroundFillImage; // Assign the background fill image

        /// <summary>
        /// You can add any events you like to trigger.
        /// </summary>
        [Header("Timer End Event")]
        public Action onTimerCompleted;
        public Action onGameTimerCompleted;

        /// <summary>
        /// Full countdown length, taken in Start from the inspector value of localTimerLeft;
        /// StartTimer restores it and the fill ratio divides by it.
        /// </summary>
        private float totalTime;
        int hours, minutes, seconds = 0;
        public bool isTimerEnded;


        [SerializeField] private TimerEnums types;
        private bool isLocalTimerON;
        private bool isGlobalTimerON;

        /// <summary>
        /// Both flags are cleared first, so at most one mode is on, and neither is on for a value
        /// matching no case.
        /// </summary>
        private void SetType(TimerEnums type)
        {
            // Reset all to false
            isLocalTimerON = false;
            isGlobalTimerON = false;

            // Enable only the selected type
            switch (type)
            {
                case TimerEnums.local:
                    isLocalTimerON = true;
                    break;
                case TimerEnums.global:
                    isGlobalTimerON = true;
                    break;
            }
        }

        void Start()
        {
            onTimerCompleted += InvokeTriggerd;
            onGameTimerCompleted += InvokeElapsedTriggerd;
            SetType(types);
            totalTime = localTimerLeft;
        }

        void OnDestroy()
        {
            // Always unsubscribe to avoid memory leaks
            onTimerCompleted -= InvokeTriggerd;
            onGameTimerCompleted -= InvokeElapsedTriggerd;
        }

        void Update()
        {
            if (isLocalTimerON && timerIsRunning)
            {
                UpdateFillAmount();
                CallLocalTimer();
            }
            else if (isGlobalTimerON)
            {
                CallGlobalTimer();
            }
        }

        private void CallLocalTimer()
        {
            if (timerIsRunning)
            {
                // The text shows the value from before this frame's subtraction. With 0.01 left
                // and a 0.016 frame, the value drops to -0.006, and the next frame takes the else
                // branch, clamps it to 0 and raises the event.
                if (localTimerLeft > 0)
                {
                    UpdateTimerText(localTimerLeft);
                    UpdateFillAmount(); // Update visual progress
                    localTimerLeft -= Time.deltaTime;
                }
                else
                {
                    localTimerLeft = 0;
                    timerIsRunning = false;
                    isTimerEnded = true;
                    UpdateTimerText(localTimerLeft);
                    UpdateFillAmount(); // Ensure correct visual update
                    onTimerCompleted?.Invoke();  // Call event
                }
            }
        }

        private void CallGlobalTimer()
        {
            // The count-up raises onGameTimerCompleted on every frame rather than at a limit.
            globalGameTimer += Time.deltaTime;
            UpdateTimerText(globalGameTimer);
            onGameTimerCompleted?.Invoke();  // Call event
        }

        private void UpdateTimerText(float timeToDisplay)
        {
            // Example: 125.7 seconds gives seconds 5 and minutes 2, shown as 02:05. Minutes wrap
            // past an hour, so 3725 seconds also shows 02:05.
            seconds = Mathf.FloorToInt(timeToDisplay % 60); // Seconds (0-59)
            minutes = Mathf.FloorToInt((timeToDisplay / 60) % 60); // Minutes (0-59)
            hours = Mathf.FloorToInt((timeToDisplay / 3600) % 24); // Hours (0-23)

            timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }

        private void UpdateFillAmount()
        {
            if (backgroundFillImage != null && totalTime > 0)
            {
                // Time left over full length: 150 of 300 seconds gives fill 0.5 and a colour
                // halfway between red and green. The totalTime guard above avoids dividing by
                // zero.
                backgroundFillImage.fillAmount = localTimerLeft / totalTime; // Fill decreases as time passes
                backgroundFillImage.color = Color.Lerp(Color.red, Color.green, localTimerLeft / totalTime); // Smooth color transition
            }
        }

        public void StartTimer()
        {
            timerIsRunning = true;
            isTimerEnded = false;
            // Restarts from the full length; ResumeTimer is the call that continues from where
            // StopTimer paused.
            localTimerLeft = totalTime; // Reset timer
        }

        public void StopTimer()
        {
            timerIsRunning = false;
        }

        public void ResumeTimer()
        {
            timerIsRunning = true;
        }

        public void InvokeTriggerd()
        {
            Debug.Log("Timer Triggered");
        }
        public void InvokeElapsedTriggerd()
        {
            Debug.Log("Elapsed Timer Triggered");
        }
    }
}
