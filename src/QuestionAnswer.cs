/*
 * Asset that holds a question, an optional text and image hint, an attempt count and a list of
 * answer options, each option flagged as correct or not. The option array starts with four empty
 * slots, and the Inspector can resize it.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "QuestionAnswer", menuName = "Task System/QuestionAnswer Task Data")]
public class QuestionAnswer : TaskData
{
    [System.Serializable]
    public class Options
    {
        public string value;
        public bool isCorrect;
    }
    [Header("Question Answer")]
    public string question;
    public string hintString;
    public Image hintImage;
    public int noOfAttempts;
    public Options[] options = new Options[4];
}
