/*
 * Presents one question with labelled toggle options. In single-select mode the options are styled
 * as radio buttons that clear each other; in multi-select mode they are checkboxes. Selections are
 * mirrored into an array and compared with the answer key when the check button is pressed, and
 * the result goes out through onAnswerResult, whose PlayResult listener shows timed feedback. A
 * correct answer locks the toggles, detaches the button listeners, marks the task complete and
 * hides the object two seconds later. A wrong answer only counts an attempt.
 */
using TMPro;
using HVAC.Task;
using UnityEngine;
using UnityEngine.UI;

public class MultipleChoiceUI : TaskAction
{
    [Header("Question Data")]
    public string question = "What are the primary colors?";
    public string[] options = new string[4];
    public bool[] correctAnswers = new bool[4];

    // Checkbox images to be used.
    [Header("UI Sprites")]
    public Sprite radioBackground, radioCheckmark;
    public Sprite checkboxBackground, checkboxCheckmark;

    [Header("UI References")]
    public TMP_Text questionText;
    public Toggle[] optionToggles;
    public Button checkAnswerButton, hintButton, closeButton;
    public GameObject hintPanel;
    public GameObject feedbackPanel;
    public TMP_Text feedbackText;

    public enum Mode { SingleSelect, MultiSelect };
    public Mode currentMode;

    /// <summary>
    /// Mirror of the toggle states, filled by the toggles' listeners; CheckAnswer reads this array,
    /// not the toggles.
    /// </summary>
    [SerializeField] private bool[] selectedOptions = new bool[4];

    QuestionAnswer _taskData;


    // Start is called before the first frame update
    void Start()
    {
        SetupQuestion();
        checkAnswerButton.onClick.AddListener(CheckAnswer);
        hintButton.onClick.AddListener(HintButtonFun);
        closeButton.onClick.AddListener(HintCloseButtonFun);
        onAnswerResult.AddListener(PlayResult);
        feedbackPanel.SetActive(false);
        hintPanel.SetActive(false);
    }

    void HintButtonFun()
    {
        hintPanel.SetActive(true);
    }

    void HintCloseButtonFun()
    {
        hintPanel.SetActive(false);
    }

    void SetupQuestion()
    {
        questionText.text = question;

        for (int i = 0; i < optionToggles.Length; i++)
        {
            int index = i;

            // Getting checkbox icons.
            Image backgroundImage = optionToggles[i].transform.Find("Background")?.GetComponent<Image>();
            // Children are found by fixed names, so a toggle with a different hierarchy keeps its
            // own sprites.
            Image checkmarkImage = optionToggles[i].transform.Find("Background/Checkmark")?.GetComponent<Image>();

            // Setting checkbox icons based on Mode.
            if (currentMode == Mode.SingleSelect)
            {
                if (backgroundImage) backgroundImage.sprite = radioBackground;
                if (checkmarkImage) checkmarkImage.sprite = radioCheckmark;
            }
            else
            {
                if (backgroundImage) backgroundImage.sprite = checkboxBackground;
                if (checkmarkImage) checkmarkImage.sprite = checkboxCheckmark;
            }

            

            TMP_Text optionText = optionToggles[i].GetComponentInChildren<TMP_Text>();
            if (optionText != null)
            {
                optionText.text = options[i];
            }

            // Reset option selections
            optionToggles[i].isOn = false;
            selectedOptions[i] = false;

            // Clearing first stops a repeated setup from stacking listeners on the same toggle.
            optionToggles[i].onValueChanged.RemoveAllListeners();
            optionToggles[i].onValueChanged.AddListener((bool value) =>
            {
                if (currentMode == Mode.SingleSelect && value)
                {
                    // Automatically deselect other options in Single Select mode
                    for (int j = 0; j < optionToggles.Length; j++)
                    {
                        // Turning another toggle off fires its own listener with false, which
                        // clears its entry in selectedOptions.
                        if (j != index)
                            optionToggles[j].isOn = false;
                    }
                }

                selectedOptions[index] = value;
            });
        }
    }
    public void CheckAnswer()
    {
        bool isCorrect = true;

        // Every key entry must equal the selection. For example, the key true,false,true,false
        // with only the first option picked fails at index 2.
        for (int i = 0; i < correctAnswers.Length; i++)
        {
            if (selectedOptions[i] != correctAnswers[i])
            {
                isCorrect = false;
                break;
            }
        }

        onAnswerResult?.Invoke(isCorrect);
        if (!isCorrect)
        {
            return;
        }
        // Only a correct answer gets here. The options clear after two seconds, but the toggles
        // become non-interactive and the buttons stop responding at once.
        Invoke("ResetOptions", 2f);


        DisableOptions();

        checkAnswerButton.onClick.RemoveListener(CheckAnswer);
        hintButton.onClick.RemoveListener(HintButtonFun);
        closeButton.onClick.RemoveListener(HintCloseButtonFun);
    }
    void DisableOptions()
    {
        foreach (var toggle in optionToggles)
        {
            toggle.interactable = false;
        }
    }

    void ResetOptions()
    {
        foreach (Toggle toggle in optionToggles)
        {
            toggle.isOn = false;
        }
    }

    void PlayResult(bool isCorrect)
    {
        feedbackPanel.SetActive(true);
        // Feedback hides the panel two seconds later for either result.
        Invoke("Feedback", 2);
        if (isCorrect)
        {
            feedbackText.text = "Correct answer!";
            TaskActionCompleted();
            Invoke("DisableAfterRightAnswer", 2.0f);
        }
        else
        {
            feedbackText.text = "Wrong answer!";
            // _taskData is set only when Initialize received a QuestionAnswer; otherwise there is
            // nothing to count the attempt in.
            if (_taskData != null) _taskData.noOfAttempts++;
        }
    }
    void DisableAfterRightAnswer()
    {
        gameObject.SetActive(false);
    }

    void Feedback()
    {
        feedbackPanel.SetActive(false);
    }

    public UnityEngine.Events.UnityEvent<bool> onAnswerResult;

    public override void Initialize(TaskData taskData)
    {
        // Only QuestionAnswer data is kept. With other task data, attempts go uncounted and
        // completion is recorded only through IsCompleted.
        if (taskData is QuestionAnswer qa)
        {
            _taskData = qa;
        }
        gameObject.SetActive(true);
    }
    public override void TaskActionCompleted()
    {
        if (_taskData != null) _taskData.isTaskCompleted = true;
        IsCompleted = true;

    }
}
