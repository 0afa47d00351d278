/*
 * Checks that GetTaskData returns the first entry in taskDatas whose taskName matches, even across
 * TaskData subtypes, and null when none matches.
 */
using UnityEngine;
using Xunit;

public class TaskDataTests
{
    [Fact]
    public void GetTaskDataFindsTheFirstTaskOfThatNameOrNull()
    {
        var manager = ScriptableObject.CreateInstance<TaskDataManager>();
        var first = ScriptableObject.CreateInstance<ToolTaskData>();
        var second = ScriptableObject.CreateInstance<SelectionTaskData>();
        first.taskName = second.taskName = "Wrench";
        manager.taskDatas.Add(first);
        manager.taskDatas.Add(second);

        Assert.Same(first, manager.GetTaskData("Wrench"));
        Assert.Null(manager.GetTaskData("Gauge"));
    }
}
