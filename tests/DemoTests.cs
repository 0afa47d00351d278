/*
 * Drives the Demo scene with Game commands and checks several of its parts: countdown timers,
 * expandable sections with a question progress bar, a minimap marker, a zoomable map, a floor-plan
 * selector, and a walker and an observer that turn with the mouse. Each test starts the scene
 * afresh with Game.Run and then steps frames and input with Game.Do. Get finds a Transform by
 * object name.
 */
using DemoScripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemoTests
{
    private static Transform Get(string name) => Game.Find<Transform>(name);

    [Fact]
    public void TaskButtonsRunOneTimerAtATimeCountingDownToZero()
    {
        Game.Run("Demo", "click Task1Button", "frames 60");
        Assert.True(Game.Active("Close1"));
        Assert.Equal("00:58", Game.Text("Timer1Text"));
        Image fill = Game.Find<Image>("Timer1Fill");
        Assert.InRange(fill.fillAmount, 0.97f, 0.99f);

        // Starting Task2 hides Close1 and leaves Timer1 at 00:58, so only one timer counts at a
        // time.
        Game.Do("click Task2Button", "frames 60");
        Assert.False(Game.Active("Close1"));
        Assert.True(Game.Active("Close2"));
        Assert.Equal("00:58", Game.Text("Timer1Text"));
        Game.Do("click Close2", "frames 60");
        Assert.False(Game.Active("Close2"));
        Assert.Equal("01:58", Game.Text("Timer2Text"));

        Game.Do("click Task1Button", "frames 29 1");
        // Timer1 is about half spent after 29 one-second frames, and the red channel of the fill
        // colour is then about 0.5; after 31 more frames the colour is exactly Color.red.
        Assert.Equal(0.5f, fill.fillAmount, 0.03f);
        Assert.Equal(0.5f, fill.color.r, 0.03f);
        var timer = Game.Find<CountDownTimer>("Timer1");
        bool completed = false;
        // Subscribing while the timer runs still catches its completion, and the log must also
        // show "Timer Triggered".
        timer.onTimerCompleted += () => completed = true;
        string log = Game.Do("frames 31 1");
        Assert.Equal("00:00", Game.Text("Timer1Text"));
        Assert.Equal(Color.red.ToString(), fill.color.ToString());
        Assert.True(completed && timer.isTimerEnded && !timer.timerIsRunning);
        Assert.Contains("Timer Triggered", log);

        // A restarted timer starts full, so two one-second frames read 00:59. The five frames
        // while stopped don't count, so one frame after resuming reads 00:58.
        timer.StartTimer();
        Game.Do("frames 2 1");
        Assert.Equal("00:59", Game.Text("Timer1Text"));
        timer.StopTimer();
        Game.Do("frames 5 1");
        timer.ResumeTimer();
        Game.Do("frames 1 1");
        Assert.Equal("00:58", Game.Text("Timer1Text"));

        Assert.Equal("01:12", Game.Text("GlobalTimerText"));
    }

    [Fact]
    public void SectionsExpandOneAtATimeAndQCountsItsQuestions()
    {
        Game.Run("Demo", "click Section1Button");
        Assert.True(Game.Active("Section1Expanded"));
        var timer1 = Game.Find<CountDownTimer>("Section1Timer");
        Assert.True(timer1.timerIsRunning);

        var bar = Game.Find<QAProgressBar>("Section1Expanded");
        // A Q press animates the fill instead of jumping: 5 frames in it sits between 0.01 and
        // 0.24, and after 200 more it reads 25%, a quarter per question.
        Game.Do("key Q", "frames 5");
        Assert.InRange(Game.Find<Image>("Section1Fill").fillAmount, 0.01f, 0.24f);
        Game.Do("frames 200");
        Assert.Equal("25%", Game.Text("Section1Percent"));
        // Five more presses leave questionsCompleted at 4, not 6, so the count stops at the number
        // of questions.
        Game.Do("key Q", "key Q", "key Q", "key Q", "key Q");
        Assert.Equal(4, bar.questionsCompleted);
        Assert.True(bar.IsSuccessfullyCompleted());
        // ResetProgress sets the fill and the text at once, with no animation.
        bar.ResetProgress();
        Assert.Equal(0f, Game.Find<Image>("Section1Fill").fillAmount);
        Assert.Equal("0%", Game.Text("Section1Percent"));
        Assert.False(bar.IsSuccessfullyCompleted());

        // Opening Section2 collapses Section1 and stops its timer, while Section2's timer starts.
        Game.Do("click Section2Button");
        Assert.False(Game.Active("Section1Expanded"));
        Assert.True(Game.Active("Section1Collapsed"));
        Assert.True(Game.Active("Section2Expanded"));
        Assert.False(timer1.timerIsRunning);
        Assert.True(Game.Find<CountDownTimer>("Section2Timer").timerIsRunning);
    }

    [Fact]
    public void TheMarkerFollowsTheWalkerOnTheMinimap()
    {
        Game.Run("Demo", "input <Gamepad>/leftStick 1 0", "frames 125", "input <Gamepad>/leftStick 0 0", "frames 1");
        RectTransform marker = Game.Find<RectTransform>("Marker");
        Assert.Equal(150f, marker.anchoredPosition.x, 0.5f);
        Assert.Equal(100f, marker.anchoredPosition.y, 0.5f);

        Game.Do("input <Gamepad>/leftStick 1 0", "frames 200", "input <Gamepad>/leftStick 0 0", "frames 1");
        Assert.Equal(200f, marker.anchoredPosition.x, 0.01f);

        Game.Do("input <Mouse>/delta 10 0", "frames 1", "input <Mouse>/delta 0 0", "frames 1");
        // The same 10-unit mouse delta that yaws the walker by 4 degrees turns the marker to 356,
        // that is minus 4.
        Assert.Equal(356f, marker.localEulerAngles.z, 0.1f);
    }

    [Fact]
    public void ClickingTheMapZoomsItAndTheNextClickRestoresIt()
    {
        Game.Run("Demo", "click ZoomMap");
        RectTransform map = Game.Find<RectTransform>("ZoomMap"), icon = Game.Find<RectTransform>("PlayerIcon");
        // The first click scales the 300 by 300 map to 1200 by 1050 (four times across and 3.5
        // times up) and centres it. The icon moves by the same factors, from (60, 30) to (240,
        // 105).
        Assert.Equal(new Vector2(1200, 1050), map.sizeDelta);
        Assert.Equal(Vector2.zero, map.anchoredPosition);
        Assert.Equal(new Vector2(240, 105), icon.anchoredPosition);

        Game.Do("click ZoomMap");
        Assert.Equal(new Vector2(300, 300), map.sizeDelta);
        Assert.Equal(new Vector2(300, -150), map.anchoredPosition);
        Assert.Equal(new Vector2(60, 30), icon.anchoredPosition);
    }

    [Fact]
    public void SettingTheFloorShowsItsPlan()
    {
        // Setting the floorEnum field with the set command and setting the FloorEnum property both
        // swap the image's sprite.
        Game.Run("Demo", "set FloorSelector floorEnum Third");
        Assert.Contains("sprite ThirdFloorPlan", Game.Show("FloorImage"));
        Game.Find<FloorSelector>("FloorSelector").FloorEnum = FloorEnums.First;
        Assert.Contains("sprite FirstFloorPlan", Game.Show("FloorImage"));
    }

    [Fact]
    public void TheWalkerWalksOnTheGroundAndLooksAround()
    {
        Game.Run("Demo", "input <Gamepad>/leftStick 0 1", "frames 50", "input <Gamepad>/leftStick 0 0", "frames 5");
        Assert.Equal(10f, Get("Walker").position.z, 0.2f);
        Assert.Equal(0f, Get("Walker").position.y);

        // The delta (10, 5) yaws the walker 4 degrees and pitches its camera to 358, minus 2, so
        // each unit gives 0.4 degrees and vertical movement is reversed. A delta of -500 then
        // stops the pitch at 90.
        Game.Do("input <Mouse>/delta 10 5", "frames 1", "input <Mouse>/delta 0 0");
        Assert.Equal(4f, Get("Walker").localEulerAngles.y, 0.01f);
        Assert.Equal(358f, Get("WalkerCamera").localEulerAngles.x, 0.01f);
        Game.Do("input <Mouse>/delta 0 -500", "frames 1", "input <Mouse>/delta 0 0");
        Assert.Equal(90f, Get("WalkerCamera").localEulerAngles.x, 0.1f);

        // 215 more units add 86 degrees, making the yaw 90, so forward stick now walks along +x.
        Game.Do("input <Mouse>/delta 215 0", "frames 1", "input <Gamepad>/leftStick 0 1", "frames 50");
        Assert.Equal(10f, Get("Walker").position.x, 0.5f);
    }

    [Fact]
    public void TheObserverTurnsOnlyWhileTheRightButtonIsHeld()
    {
        Game.Run("Demo", "input <Mouse>/delta 10 5", "input <Mouse>/delta 0 0");
        Assert.Equal(0f, Get("Observer").localEulerAngles.y);

        Game.Do("input <Mouse>/rightButton 1", "input <Mouse>/delta 10 5", "input <Mouse>/delta 0 0");
        Assert.Equal(4f, Get("Observer").localEulerAngles.y, 0.01f);
        Assert.Equal(358f, Get("ObserverCamera").localEulerAngles.x, 0.01f);
        Game.Do("input <Mouse>/delta 0 -500");
        // The observer's pitch stops at 80, not at the walker's 90.
        Assert.Equal(80f, Get("ObserverCamera").localEulerAngles.x, 0.01f);

        Transform observer = Get("Observer");
        // After Destroy, the retained transform keeps its 4-degree yaw, so the destroyed observer
        // takes no more mouse input.
        Object.Destroy(observer.gameObject);
        Game.Do("input <Mouse>/delta 10 0", "input <Mouse>/delta 0 0");
        Assert.Equal(4f, observer.localEulerAngles.y, 0.01f);
    }
}
