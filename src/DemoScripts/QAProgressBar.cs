/*
 * Animates a fill image toward the share of answered questions out of a fixed total and prints the
 * shown fill as a percentage. AddProgress and ResetProgress only recompute the target, and Update
 * eases the visible fill toward it each frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DemoScripts
{
    /// <summary>
    /// A script for the QA progress section.
    /// </summary>
    public class QAProgressBar : MonoBehaviour
    {
        [Header("UI References")]
        [SerializeField] private Image progressBarImage;
        [SerializeField] private TextMeshProUGUI progressText; // Shows percentage

        [Header("Progress Settings")]
        [SerializeField] private int totalQuestions = 10;
        public int questionsCompleted = 5;

        [SerializeField] private float fillSpeed = 3f;

        public float targetFillAmount;

        void Start()
        {
            UpdateProgressBar();
            if (progressText != null)
            {
                progressText.text = "0%";
            }
        }

        void Update()
        {
            // Lerp by deltaTime times fillSpeed closes a share of the gap per frame. At 60 fps
            // with speed 3, each frame moves the fill 5% of the remaining distance.
            if (progressBarImage.fillAmount != targetFillAmount)
            {
                Debug.Log("Progress Bar Update: " + progressBarImage.fillAmount);

                // Smoothly update the fill amount
                progressBarImage.fillAmount = Mathf.Lerp(progressBarImage.fillAmount, targetFillAmount, Time.deltaTime * fillSpeed);

                // Update percentage text
                if (progressText != null)
                {
                    progressText.text = string.Format("{0:0}%", progressBarImage.fillAmount * 100f);
                }
            }
        }

        void QuestionCompleted()
        {
            questionsCompleted++; // Update number of completed questions
            // Clamping caps the count at totalQuestions, so the fill stays at most 1 and extra
            // presses change nothing.
            questionsCompleted = Mathf.Clamp(questionsCompleted, 0, totalQuestions);
            UpdateProgressBar();
        }

        void UpdateProgressBar()
        {
            targetFillAmount = GetCompletionPercentage() / 100f;
        }

        private float GetCompletionPercentage()
        {
            // The float cast avoids integer division: 5 of 10 gives 50, which UpdateProgressBar
            // turns into a target of 0.5.
            return ((float)questionsCompleted / totalQuestions) * 100f;
        }

        public void AddProgress()
        {
            QuestionCompleted();
        }

        public void ResetProgress()
        {
            questionsCompleted = 0;
            UpdateProgressBar();
            // With fill and target both zero, Update skips the animation and the text stays at 0%.
            progressBarImage.fillAmount = 0;
            targetFillAmount = 0;
            if (progressText != null)
                progressText.text = "0%";
        }

        public bool IsSuccessfullyCompleted()
        {
            if (questionsCompleted >= totalQuestions)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
