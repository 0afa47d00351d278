/*
 * Tests the Training scene's player, camera, minimap, compass, sign, toolbar, coin and danger zone
 * through Game commands. Briefing clicks Next three times, which closes the three info boxes,
 * completes IntroTask and lets the player move. StartBriefed runs the scene with the briefing
 * done, and TaskTests reuses Briefing. Yaw, Pitch and Size read local Euler angles and
 * RectTransform sizes by object name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    public static readonly string[] Briefing = { "click NextButton", "click NextButton", "click NextButton" };
    private static Transform Player => Game.Find<Transform>("Player");
    private static float Yaw(string name) => Game.Find<Transform>(name).localEulerAngles.y;
    private static float Pitch(string name) => Game.Find<Transform>(name).localEulerAngles.x;
    private static Vector2 Size(string name) => Game.Find<RectTransform>(name).sizeDelta;

    private static void StartBriefed()
    {
        Game.Run("Training", Briefing);
    }

    [Fact]
    public void TheBriefingMustBeReadBeforeThePlayerMoves()
    {
        // A stick held during the briefing leaves the player at the origin for 10 frames.
        Game.Run("Training", "input <Gamepad>/leftStick 0 1", "frames 10");
        Assert.Equal(Vector3.zero, Player.position);
        Assert.StartsWith("Welcome!", Game.Find<TMP_Text>("BriefingText").text);

        Game.Do("click NextButton");
        Assert.False(Game.Active("InfoBox1"));
        Assert.True(Game.Active("InfoBox2"));
        Game.Do("click NextButton", "click NextButton", "input <Gamepad>/leftStick 0 0");
        Assert.False(Game.Active("InfoBox3"));
        Assert.True(Game.Find<HVAC.Task.Task>("IntroTask").taskData.isTaskCompleted);

        Game.Do("input <Gamepad>/leftStick 0 1", "frames 10");
        // Once briefed, the same input moves the player more than 0.9 in 10 frames.
        Assert.True(Player.position.z > 0.9f);
    }

    [Fact]
    public void TheStickWalksAlongTheFacingAndSprintDoublesTheSpeed()
    {
        StartBriefed();
        // 50 frames forward reach z 5, and with Shift held the next 50 add 10, double the
        // distance. After DisablePlayerInputs, 50 more frames add nothing.
        Game.Do("input <Gamepad>/leftStick 0 1", "frames 50", "input <Gamepad>/leftStick 0 0");
        Assert.Equal(5f, Player.position.z, 2);
        Assert.Equal(0f, Player.position.y);

        Game.Do("input <Keyboard>/leftShift 1", "input <Gamepad>/leftStick 0 1", "frames 50", "input <Gamepad>/leftStick 0 0");
        Assert.Equal(15f, Player.position.z, 2);

        Game.Find<PlayerController>("Player").DisablePlayerInputs();
        Game.Do("input <Gamepad>/leftStick 0 1", "frames 50");
        Assert.Equal(15f, Player.position.z, 2);
    }

    [Fact]
    public void TheMouseTurnsOnlyWhileTheRightButtonIsHeldAndPitchIsClamped()
    {
        StartBriefed();
        // The mouse turns nothing without the right button. With it held, (10, 5) gives yaw 4 and
        // pitch 358, minus 2, and a delta of -500 stops the pitch at 80.
        Game.Do("input <Mouse>/delta 10 5", "input <Mouse>/delta 0 0");
        Assert.Equal(0f, Yaw("Player"));

        Game.Do("input <Mouse>/rightButton 1", "input <Mouse>/delta 10 5", "input <Mouse>/delta 0 0");
        Assert.Equal(4f, Yaw("Player"), 2);
        Assert.Equal(358f, Pitch("MainCamera"), 2);

        Game.Do("input <Mouse>/delta 0 -500", "input <Mouse>/delta 0 0");
        Assert.Equal(80f, Pitch("MainCamera"), 2);
        // Releasing the button stops turning, and input after the player is destroyed leaves its
        // retained transform alone.
        Game.Do("input <Mouse>/rightButton 0", "input <Mouse>/delta 10 0");
        Assert.Equal(4f, Yaw("Player"), 2);

        Transform player = Player;
        Object.Destroy(player.gameObject);
        Game.Do("input <Mouse>/rightButton 1", "input <Mouse>/delta 10 0", "input <Mouse>/delta 0 0");
        Assert.Equal(4f, player.localEulerAngles.y, 2);
    }

    [Fact]
    public void WalkingThroughTheStairsSwitchesTheFloorMap()
    {
        StartBriefed();
        // 130 frames forward cross the stairs onto the first floor map, and 130 back return to the
        // exterior; 20 frames in and 20 out never switch it.
        Game.Do("input <Gamepad>/leftStick 0 1", "frames 130", "input <Gamepad>/leftStick 0 0");
        Assert.True(Game.Active("FirstFloorMap"));
        Assert.False(Game.Active("ExteriorMap"));

        Game.Do("input <Gamepad>/leftStick 0 -1", "frames 130", "input <Gamepad>/leftStick 0 0");
        Assert.True(Game.Active("ExteriorMap"));
        Assert.False(Game.Active("FirstFloorMap"));

        Game.Do("input <Gamepad>/leftStick 0 1", "frames 20", "input <Gamepad>/leftStick 0 -1", "frames 20");
        Assert.True(Game.Active("ExteriorMap"));
        Assert.False(Game.Active("FirstFloorMap"));
    }

    [Fact]
    public void TheMapButtonGrowsAndShrinksTheMinimapSmoothly()
    {
        StartBriefed();
        // The minimap rests at 200 by 200. Each MapButton click eases it toward 500 by 500 or
        // back, partway after 2 frames and done after 20 more.
        Game.Do("frames 20");
        Assert.Equal(new Vector2(200, 200), Size("MinimapPanel"));

        Game.Do("click MapButton", "frames 2");
        Assert.InRange(Size("MinimapPanel").x, 201f, 499f);
        Game.Do("frames 20");
        Assert.Equal(new Vector2(500, 500), Size("MinimapPanel"));

        Game.Do("click MapButton", "frames 2");
        Assert.InRange(Size("MinimapPanel").x, 201f, 499f);
        Game.Do("frames 20");
        Assert.Equal(new Vector2(200, 200), Size("MinimapPanel"));
        Assert.False(Game.Active("ToolsPanel"));

        // Escape right after opening cancels the growth, leaving the minimap at 200 by 200.
        Game.Do("click MapButton", "key Escape", "frames 20");
        Assert.Equal(new Vector2(200, 200), Size("MinimapPanel"));
    }

    [Fact]
    public void TheCompassNeedleTurnsTowardItsTarget()
    {
        StartBriefed();
        // The needle turns gradually toward 45 degrees, partway after 2 frames and there after
        // 100.
        Game.Do("frames 2");
        Assert.InRange(Yaw("CompassNeedle"), 1f, 40f);
        Game.Do("frames 100");
        Assert.Equal(45f, Yaw("CompassNeedle"), 0.1f);
    }

    [Fact]
    public void TheSignTurnsToFaceTheCamera()
    {
        StartBriefed();
        // Starting at a yaw of 188.53, the sign turns to 180 after the player strafes right for 30
        // frames.
        Assert.Equal(188.53f, Yaw("Sign"), 0.1f);
        Game.Do("input <Gamepad>/leftStick 1 0", "frames 30", "input <Gamepad>/leftStick 0 0", "frames 1");
        Assert.Equal(180f, Yaw("Sign"), 0.1f);
    }

    [Fact]
    public void TheToolbarKeepsOneButtonSelected()
    {
        StartBriefed();
        // Help shows first. ToolsButton opens tools and a second click keeps them open, MapButton
        // hides tools and a second click brings Help back, and Escape closes every panel and
        // clears currentButton.
        Assert.False(Game.Active("ToolsPanel"));
        Assert.True(Game.Active("HelpPanel"));

        Game.Do("click ToolsButton");
        Assert.True(Game.Active("ToolsPanel"));
        Assert.False(Game.Active("HelpPanel"));
        Game.Do("click ToolsButton");
        Assert.True(Game.Active("ToolsPanel"));
        Assert.False(Game.Active("HelpPanel"));

        Game.Do("click MapButton");
        Assert.False(Game.Active("ToolsPanel"));
        Game.Do("click MapButton");
        Assert.True(Game.Active("HelpPanel"));

        Game.Do("click HelpButton");
        Assert.True(Game.Active("HelpPanel"));
        Game.Do("key Escape");
        Assert.False(Game.Active("ToolsPanel") || Game.Active("HelpPanel"));
        Assert.Null(Game.Find<UIButtonManager>("Toolbar").currentButton);
    }

    [Fact]
    public void ClickingTheCoinFliesItToTheCounter()
    {
        StartBriefed();
        // Each click adds one to the counter and spawns FlyCoin(Clone) near x 585. The coin flies
        // toward x 660 to 680 in 36 frames and is destroyed within 40 more.
        Game.Do("click Coin");
        Assert.Equal("1", Game.Find<Text>("CoinText").text);
        Transform flyCoin = Game.Find<Transform>("FlyCoin(Clone)");
        Assert.InRange(flyCoin.position.x, 580f, 590f);

        Game.Do("frames 36");
        Assert.InRange(flyCoin.position.x, 660f, 680f);
        Game.Do("frames 40");
        Assert.Contains("No object named 'FlyCoin(Clone)'", Game.Do("show FlyCoin(Clone)"));

        Game.Do("click Coin");
        Assert.Equal("2", Game.Find<Text>("CoinText").text);
    }

    [Fact]
    public void TheDangerZoneWarnsOnlyThePlayer()
    {
        StartBriefed();
        // Strafing right for 90 frames puts the player in the zone, and 40 more frames carry it
        // out; a separate CharacterController placed inside raises no warning.
        Game.Do("input <Gamepad>/leftStick 1 0", "frames 90");
        Assert.True(Game.Active("Warning"));
        Game.Do("frames 40", "input <Gamepad>/leftStick 0 0");
        Assert.False(Game.Active("Warning"));

        var visitor = new GameObject("Visitor").AddComponent<CharacterController>();
        visitor.transform.position = new Vector3(10, 0, 0);
        Game.Do("frames 2");
        Assert.False(Game.Active("Warning"));
    }

    [Fact]
    public void ThePointerOverTheCoinShowsItsHighlight()
    {
        StartBriefed();
        // Pointer enter shows the coin highlight and pointer exit hides it.
        Game.Do("enter Coin");
        Assert.True(Game.Active("CoinHighlight"));
        Game.Do("exit Coin");
        Assert.False(Game.Active("CoinHighlight"));
    }
}
