/*
 * Runs the Training scene and checks each kind of task: picking the right object, a
 * multiple-choice question, a two-click tape measure, text displays with Save, Skip and Done,
 * drag-and-drop tools that unlock as tasks finish, and an animator parameter controller. Object
 * selection only reacts after TrainingTests.Briefing, while the question panel answers at once.
 * Data reads a Task component's taskData, whose isTaskCompleted records completion. Private fields
 * are reached by reflection to add listeners, clear task data or share an event channel.
 */
using System.Reflection;
using HVAC.Task;
using HVAC.Task.DragDrop;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TaskTests
{
    private static TaskData Data(string task) => Game.Find<Task>(task).taskData;

    [Fact]
    public void SelectingTheRightObjectCompletesTheTaskAndHidesIt()
    {
        // Before the briefing is read, clicking the right object does nothing.
        Game.Run("Training", "click RightObject");
        Assert.True(Game.Active("RightObject"));
        Assert.False(Data("SelectionTask").isTaskCompleted);

        Game.Do(TrainingTests.Briefing);
        // A wrong pick marks that SelectableObject completed but neither hides it nor completes
        // the SelectionTask.
        Game.Do("click WrongObject");
        Assert.True(Game.Find<SelectableObject>("WrongObject").IsCompleted);
        Assert.True(Game.Active("WrongObject"));
        Assert.False(Data("SelectionTask").isTaskCompleted);

        Game.Do("click RightObject");
        Assert.True(Data("SelectionTask").isTaskCompleted);
        Assert.False(Game.Active("RightObject"));

        var wrong = Game.Find<SelectableObject>("WrongObject");
        int selects = 0;
        ((UnityEvent)typeof(SelectableObject).GetField("onSelect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrong)).AddListener(() => selects++);
        // onSelect is a private UnityEvent; once the task is done, neither a click nor a pointer
        // enter on WrongObject invokes it.
        Game.Do("click WrongObject", "enter WrongObject");
        Assert.Equal(0, selects);
    }

    [Fact]
    public void AnsweringTheQuestionChecksTheChoiceAndLocksTheRightAnswer()
    {
        // Clicking Option3 turns Option1 off, so in this mode only one option is on at a time.
        Game.Run("Training", "click Option1", "click Option3");
        Assert.Contains("isOn False", Game.Show("Option1"));
        Assert.Contains("isOn True", Game.Show("Option3"));
        Assert.Equal("Manifold gauge", Game.Text("Option2Label"));

        Game.Do("click CheckButton");
        Assert.Equal("Wrong answer!", Game.Text("FeedbackText"));
        // A wrong check counts one attempt in the QuestionAnswer data.
        Assert.Equal(1, ((QuestionAnswer)Data("QuestionTask")).noOfAttempts);
        Assert.False(Data("QuestionTask").isTaskCompleted);

        // After 110 frames Option2, labelled Manifold gauge, is picked and is right. A right
        // answer completes the task and makes the options non-interactable.
        Game.Do("frames 110", "click Option2", "click CheckButton");
        Assert.Equal("Correct answer!", Game.Text("FeedbackText"));
        Assert.True(Data("QuestionTask").isTaskCompleted);
        Assert.Contains("interactable False", Game.Show("Option1"));
        // The feedback panel still shows 90 frames later, and 20 frames after that it is gone
        // along with the question panel.
        Game.Do("frames 90");
        Assert.True(Game.Active("FeedbackPanel"));
        Game.Do("frames 20");
        Assert.False(Game.Active("FeedbackPanel"));
        Assert.False(Game.Active("QuestionPanel"));
    }

    [Fact]
    public void MultiSelectNeedsExactlyTheRightSetAndTheHintOpensAndCloses()
    {
        Game.Run("Training");
        var question = Game.Find<MultipleChoiceUI>("QuestionPanel");
        // MultiSelect wants exactly options 2 and 3, and with _taskData cleared the check still
        // works and marks the UI completed.
        question.currentMode = MultipleChoiceUI.Mode.MultiSelect;
        question.correctAnswers = new[] { false, true, true, false };
        // As if Initialize had never been called.
        typeof(MultipleChoiceUI).GetField("_taskData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(question, null);

        Game.Do("click HintButton");
        Assert.True(Game.Active("HintPanel"));
        Game.Do("click CloseHintButton");
        Assert.False(Game.Active("HintPanel"));

        // Option2 alone misses one and 2, 3 and 4 adds one too many; clicking Option4 again turns
        // it off, leaving the exact set.
        Game.Do("click Option2", "click CheckButton");
        Assert.Equal("Wrong answer!", Game.Text("FeedbackText"));
        Game.Do("click Option3", "click Option4", "click CheckButton");
        Assert.Equal("Wrong answer!", Game.Text("FeedbackText"));
        Game.Do("click Option4", "click CheckButton");
        Assert.Equal("Correct answer!", Game.Text("FeedbackText"));
        Assert.True(question.IsCompleted);
        Game.Do("frames 110");
        Assert.False(Game.Active("QuestionPanel"));
    }

    [Fact]
    public void TwoClicksOnTheWallMeasureTheDistanceAndAThirdClears()
    {
        // The screen points (100, 300) and (280, 300) hit the wall at x -5 and -2, 3.00 m apart,
        // and the tape's line joins them.
        Game.Run("Training", "clickat 100 300", "clickat 280 300");
        Assert.Equal("Distance: 3.00 m", Game.Text("MeasureResult"));
        Assert.Contains("line on (-5.00, 1.60, 7.90) (-2.00, 1.60, 7.90)", Game.Show("Tape"));
        Assert.True(Game.Find<TapeMeasurement>("Tape").IsCompleted);

        // A third click switches the line off, zeroes both ends and hides the result.
        Game.Do("clickat 100 300");
        Assert.Contains("line off (0.00, 0.00, 0.00) (0.00, 0.00, 0.00)", Game.Show("Tape"));
        Assert.False(Game.Active("MeasureResult"));
    }

    [Fact]
    public void EachUITaskDisplayCompletesSavesAndSkipsOnlyItsOwnTask()
    {
        Game.Run("Training");
        Assert.Equal("Check the filter, then press Done.", Game.Text("Display2DText"));
        Assert.Equal("Read the thermostat, then press Done.", Game.Text("Display3DText"));

        // Save and Skip only change their own display's status text.
        Game.Do("click Save2DButton");
        Assert.Equal("Saved", Game.Text("Status2DText"));
        Assert.Equal("", Game.Text("Status3DText"));
        Game.Do("click Skip3DButton");
        Assert.Equal("Skipped", Game.Text("Status3DText"));
        Assert.Equal("Saved", Game.Text("Status2DText"));

        // Done completes only the 2D task; IntroTask stays open because the briefing was never
        // read.
        Game.Do("click Done2DButton");
        Assert.Equal("Completed", Game.Text("Status2DText"));
        Assert.True(Data("Display2DTask").isTaskCompleted);
        Assert.False(Data("Display3DTask").isTaskCompleted);
        Assert.False(Data("IntroTask").isTaskCompleted);
    }

    [Fact]
    public void AUITaskIgnoresTheCompletionOfAnotherTaskOnItsChannel()
    {
        Game.Run("Training");
        // Reflection gives a second UITask the Display2D channel, so completing Display2DTask
        // there must not complete that other task or its fresh data.
        var channel = (TaskEventChannel)typeof(UITask).GetField("taskEventChannel", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Game.Find<UITask>("Display2DUITask"));
        var other = new GameObject("OtherUITask").AddComponent<UITask>();
        typeof(UITask).GetField("taskEventChannel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(other, channel);
        var otherData = ScriptableObject.CreateInstance<UITaskData>();
        other.Initialize(otherData);

        channel.CompleteTask(Data("Display2DTask"));
        Assert.True(Data("Display2DTask").isTaskCompleted);
        Assert.False(other.IsCompleted);
        Assert.False(otherData.isTaskCompleted);
    }

    [Fact]
    public void ToolsUnlockWhenTheirTasksAreComplete()
    {
        // Before the briefing, the wrench stays unavailable and dropping it at (400, 204) leaves
        // the valve shut.
        Game.Run("Training", "click ToolsButton", "drag Wrench 400 204");
        Assert.Contains("sprite WrenchUnavailable", Game.Show("WrenchIcon"));
        Assert.DoesNotContain("Open", Game.Show("Valve"));

        Game.Do(TrainingTests.Briefing);
        Assert.Contains("sprite WrenchUnavailable", Game.Show("WrenchIcon"));
        // The wrench unlocks only once RightObject completes the selection, and the icon changes a
        // frame later; the gauge unlocks after the question is answered.
        Game.Do("click RightObject", "frames 1");
        Assert.Contains("sprite WrenchAvailable", Game.Show("WrenchIcon"));
        Assert.Contains("sprite GaugeUnavailable", Game.Show("GaugeIcon"));

        Game.Do("click Option2", "click CheckButton", "frames 1");
        Assert.Contains("sprite GaugeAvailable", Game.Show("GaugeIcon"));
    }

    [Fact]
    public void AToolUnlockedAfterAWrongPickOpensTheValveWhenDroppedAndHidesTheToolbox()
    {
        Game.Run("Training", "click Option2", "click CheckButton", "click ToolsButton", "frames 1");
        var gauge = Game.Find<DragItem>("Gauge");
        var toolbox = Game.Find<CanvasGroup>("ToolsPanel");
        // Dragging fades the toolbox to alpha 0.4 and dropping restores it to 1.
        gauge.OnBeginDrag(new PointerEventData { position = new Vector2(450, 60) });
        Assert.Equal(0.4f, toolbox.alpha);
        gauge.OnDrag(new PointerEventData { position = new Vector2(400, 204) });
        gauge.OnEndDrag(new PointerEventData { position = new Vector2(400, 204) });
        Assert.Equal(1f, toolbox.alpha);
        // Dropping the gauge at the valve point leaves the valve shut, and the gauge slides back
        // to (50, 0, 0): partway after 7 frames, home after 17.
        Assert.DoesNotContain("Open", Game.Show("Valve"));
        Game.Do("frames 7");
        Assert.InRange(gauge.transform.localPosition.x, 51f, 399f);
        Game.Do("frames 10");
        Assert.Equal(new Vector3(50, 0, 0), gauge.transform.localPosition);

        Game.Do(TrainingTests.Briefing);
        // After a wrong pick and then the right one, the unlocked wrench opens the valve, returns
        // to (-50, 0, 0) and hides the toolbox. Escape followed by ToolsButton brings the toolbox
        // back.
        Game.Do("click WrongObject", "frames 2", "click RightObject", "frames 2", "drag Wrench 400 204");
        Assert.Contains("animator Open=trigger", Game.Show("Valve"));
        Assert.Equal(new Vector3(-50, 0, 0), Game.Find<Transform>("Wrench").localPosition);
        Assert.False(Game.Active("ToolsPanel"));
        Game.Do("key Escape", "click ToolsButton");
        Assert.True(Game.Active("ToolsPanel"));
    }

    [Fact]
    public void AToolThatKeepsTheToolboxOpenLeavesItShown()
    {
        Game.Run("Training", TrainingTests.Briefing);
        Game.Do("click ToolsButton");
        // With onSucessKeepToolBoxEnable set, a successful drop leaves the toolbox shown.
        Game.Find<DragItem>("Wrench").onSucessKeepToolBoxEnable = true;
        Game.Do("click RightObject", "frames 1", "drag Wrench 400 204");
        Assert.Contains("animator Open=trigger", Game.Show("Valve"));
        Assert.True(Game.Active("ToolsPanel"));
    }

    [Fact]
    public void AnimatorCallsSetParametersOrPlayAState()
    {
        Game.Run("Training");
        var controller = Game.Find<AnimatorParameterController>("Valve");
        Animator animator = controller.GetAnimator();

        // The names set the Open trigger and IsOpen to true, while indices 2 and 3 set Turns to 3
        // and Flow to 1.5.
        controller.CallByName("Open");
        controller.CallByName("IsOpen");
        controller.CallByIndex(2);
        controller.CallByIndex(3);
        Assert.Equal("trigger", animator.parameters["Open"]);
        Assert.Equal(true, animator.parameters["IsOpen"]);
        Assert.Equal(3, animator.parameters["Turns"]);
        Assert.Equal(1.5f, animator.parameters["Flow"]);

        // Spin is played as a state on layer 1, not set as a parameter.
        controller.CallByName("Spin");
        Assert.Equal("Spin", animator.playedState);
        Assert.Equal(1, animator.playedLayer);
        Assert.False(animator.parameters.ContainsKey("Spin"));

        // Unknown names and the indices -1 and 5 change nothing, leaving four parameters.
        controller.CallByName("Unknown");
        controller.CallByIndex(-1);
        controller.CallByIndex(5);
        Assert.Equal(4, animator.parameters.Count);

        // ResetTrigger removes Open from the parameters.
        controller.ResetTrigger("Open");
        Assert.False(animator.parameters.ContainsKey("Open"));
    }
}
