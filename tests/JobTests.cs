/*
 * Plays each feature of the game from the title menu through the session's text commands, then
 * checks the shown objects, component fields and printed lines. Each test starts with Title or
 * Level, which reset the scene and can set the robot's metal. A test then alternates Run calls
 * with assertions, so the order of commands is the order of play: a purchase must come before the
 * action it unlocks, and an enter must come before the press that acts on it. Waits advance the
 * clock, which makes timed effects such as intros, hovers and plant growth observable at fixed
 * points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, played as example/ plays it.
public class JobTests : Game
{
    [Fact]
    public void TitleMenuShowsCreditsForFiveSecondsQuitsAndStarts()
    {
        Title();
        Assert.True(Shown("Panel") && !Shown("Credits"));
        // The credits stay up for five seconds: still shown at 4.9 s, and the panel is back after
        // 0.1 s more.
        Run("click Credits Button", "wait 4.9");
        Assert.True(Shown("Credits") && !Shown("Panel"));
        Run("wait 0.1");
        Assert.True(Shown("Panel") && !Shown("Credits"));
        Assert.Contains("quit", Run("click Quit"));
        Assert.Contains("scene loaded Final", Run("click Start"));
    }

    [Fact]
    public void IntroHoldsInputUntilTheCameraReachesTheRobot()
    {
        Title();
        // Input given 0.1 s after Start must not move the robot while the intro camera is still
        // playing.
        Run("click Start", "wait 0.1", "axis Vertical 1 1");
        Assert.True(Shown("StartCanvas") && Shown("AnimCam") && !Shown("Main Camera"));
        Assert.Equal(IngameStateManager.States.playingAnimation, IngameStateManager.Instance.State);
        Assert.Equal(0, Get<Rigidbody>("Robot").velocity.z);
        // By 1.3 s after Start the intro has finished: its canvas and camera are hidden and the
        // state is back to noState.
        Run("wait 1.2");
        Assert.True(!Shown("StartCanvas") && !Shown("AnimCam") && Shown("Main Camera"));
        Assert.Equal(IngameStateManager.States.noState, IngameStateManager.Instance.State);
    }

    [Fact]
    public void DrivingPushesAlongMinusForwardTurnsAndIdles()
    {
        Level();
        Animator animator = Get<Animator>("Model");
        // A full Vertical axis for 0.5 s gives a velocity of 5 along minus z, the robot's minus
        // forward at identity rotation.
        Run("axis Vertical 1 0.5");
        Assert.InRange(Get<Rigidbody>("Robot").velocity.z, -5.01f, -4.99f);
        Assert.True(animator.GetFloat("Walking") == 1 && !animator.GetBool("Idle"));
        // The test expects a full Horizontal axis for 0.5 s to turn the robot 50 degrees about y,
        // which is 100 degrees a second if the turn is steady.
        Run("axis Horizontal 1 0.5");
        Assert.InRange(Robot.transform.rotation.eulerAngles.y, 49.9f, 50.1f);
        Run("wait 3");
        Assert.True(animator.GetBool("Idle"));
    }

    [Fact]
    public void GravityTurnsTheRobotUprightAndPullsUntilAnEventStopsIt()
    {
        Level();
        Rigidbody body = Get<Rigidbody>("Robot");
        // With the robot at (2, 0, 0), its up must turn to (1, 0, 0), away from the origin, and
        // the pull must make x velocity negative, toward the origin.
        Robot.transform.position = new Vector3(2, 0, 0);
        body.velocity = default;
        Run("wait 0.02");
        Assert.True(Robot.transform.up == new Vector3(1, 0, 0) && body.velocity.x < 0);
        Run("event Robot deactivateGravity");
        // After deactivateGravity the velocity must stay exactly as it was for half a second;
        // activateGravity restores the pull toward the origin.
        Vector3 stopped = body.velocity;
        Run("wait 0.5");
        Assert.True(body.velocity == stopped);
        Run("event Robot activateGravity", "wait 0.02");
        Assert.True(body.velocity.x < stopped.x);
    }

    [Fact]
    public void GrabPromptsCarriesAndDrops()
    {
        Level();
        Run("enter Robot Can");
        Assert.True(Shown("CanPrompt"));
        Run("press e");
        Assert.Equal("Can", Robot.carriedObject.name);
        Assert.True(!Shown("CanPrompt") && Get<Animator>("Model").GetBool("Grab"));
        // The carried can sits 0.5 above and 1 ahead of the robot's start at (0, 0.186, 0), with
        // gravity off while it is held.
        Assert.True(Robot.carriedObject.transform.position == new Vector3(0, 0.686f, 1));
        Assert.False(Get<Rigidbody>("Can").useGravity);
        // GrabFinished must arrive before the second press, and that press drops the can and turns
        // its gravity back on.
        Run("event Model GrabFinished", "press e");
        Assert.True(Robot.carriedObject == null && Get<Rigidbody>("Can").useGravity);
        Assert.False(Get<Animator>("Model").GetBool("Grab"));
    }

    [Fact]
    public void DeliveryAtFabricAndWasteMachineGivesMetal()
    {
        Level();
        Run("enter Robot Can", "press e");
        // Delivery prints the fabric sound before the can is destroyed, and the can pays 2 metal;
        // the bottle at the waste machine pays 2 more, for 4.
        List<string> lines = Run("enter Fabric Can");
        Assert.Equal(new[] { "sound Fabric", "destroyed Can" }, lines.GetRange(0, 2));
        Assert.Equal("2", Get<Text>("Metal").text);
        Assert.True(Get<Animator>("Fabric").GetBool("Stomp") && Get<Animator>("Model").GetBool("Deposit"));
        Run("enter Robot Bottle", "press e");
        Assert.Contains("destroyed Bottle", Run("enter WasteMachine Robot"));
        Assert.Equal(4, Robot.MetalInventory);
    }

    [Fact]
    public void MagnetPullsLightWasteAndPushesItOnRelease()
    {
        // Two metal pays for the magnet (its shop price is 2). After holding m for 0.5 s the light
        // bottle moves, while the heavier tire stays still.
        Level(2);
        Run("enter Shop Robot", "click Buy Magnet", "enter Robot Bottle", "enter Robot Tire", "hold m 0.5");
        Vector3 bottle = Get<Rigidbody>("Bottle").velocity;
        Assert.True(bottle.x < -0.1f && bottle.z > 2.4f);
        Assert.True(Get<Rigidbody>("Tire").velocity == default);
    }

    [Fact]
    public void TeleportPutsTheRobotAtTheStart()
    {
        Level(4);
        Robot.transform.position = new Vector3(5, 0, 5);
        Run("enter Shop Robot", "click Buy Teleport", "press t");
        // Teleport returns the robot to the start at (0, 0.186, 0) from (5, 0, 5).
        Assert.True(Robot.transform.position == new Vector3(0, 0.186f, 0));
    }

    [Fact]
    public void ShopSellsWhatTheMetalPays()
    {
        // With 3 metal the 2-metal magnet is affordable and Lifting2 is shown red; buying the
        // magnet leaves 1 metal and disables its button.
        Level(3);
        Run("enter Shop Robot");
        Assert.True(Shown("ShopUI"));
        Assert.Equal("Buy: 2", Get<Text>("Magnet Text").text);
        Assert.Equal(Color.red, Get<Text>("Lifting2 Text").color);
        Assert.NotEqual(Color.red, Get<Text>("Magnet Text").color);
        Assert.Contains("sound Shop", Run("click Buy Magnet"));
        Assert.True(Robot.MetalInventory == 1 && UpgradeManager.Instance.UnlockedUpgrades[0].Name == "Magnet");
        Assert.Equal("purchased", Get<Text>("Magnet Text").text);
        Assert.False(Get<Button>("Buy Magnet").interactable);
        Run("exit Shop Robot");
        Assert.False(Shown("ShopUI"));
    }

    [Fact]
    public void JumpThenHoverUntilLanding()
    {
        // With 5 metal both Jump and Hover are bought. The first press jumps by more than 5 in y
        // velocity, the second hovers with gravity off, and the hover ends within 2 s.
        Level(5);
        Rigidbody body = Get<Rigidbody>("Robot");
        Run("enter Shop Robot", "click Buy Jump", "click Buy Hover");
        float before = body.velocity.y;
        Run("press Jump");
        Assert.True(body.velocity.y > before + 5);
        Run("press Jump");
        Assert.False(body.useGravity);
        Run("wait 2");
        Assert.True(body.useGravity);
        before = body.velocity.y;
        // Touching the planet counts as landing, so a jump is allowed again.
        Run("touch Robot Planet", "press Jump");
        Assert.True(body.velocity.y > before + 5);
    }

    [Fact]
    public void GateOpensForMetalAndRockForLifting2()
    {
        Level(2);
        // At 2 metal the gate menu stays closed. The menu is checked on entering, so after the
        // metal is set to 8 the robot has to exit and enter again.
        Run("enter Gate Robot");
        Assert.False(Shown("GateMenu"));
        Robot.MetalInventory = 8;
        Run("exit Gate Robot", "enter Gate Robot");
        Assert.True(Shown("GateMenu"));
        Assert.Equal(IngameStateManager.States.interactableOpen, IngameStateManager.Instance.State);
        Run("press Interact");
        // Opening the gate costs 3 metal (8 to 5) and switches to the gate camera.
        Assert.True(Robot.MetalInventory == 5 && Shown("GateCam") && !Shown("Main Camera"));
        Assert.True(Get<Animator>("GateModel").GetBool("Unlock"));
        // The gate is destroyed, and the main camera returns, only after UnlockFinished and 1.2 s
        // more.
        List<string> lines = Run("event GateModel UnlockFinished", "wait 1.2");
        Assert.True(lines.Contains("sound Gate") && lines.Contains("destroyed Gate"));
        Assert.True(Shown("Main Camera") && IngameStateManager.Instance.State == IngameStateManager.States.noState);
        Run("enter Shop Robot", "click Buy Lifting2", "enter Rock Robot");
        lines = Run("press Interact", "wait 1.2");
        // The rock is destroyed once Lifting2 is bought, but without the gate's sound.
        Assert.True(!lines.Contains("sound Rock") && lines.Contains("destroyed Rock"));
    }

    [Fact]
    public void ClearedGroupsGrowPlantsWithOneSoundAndEndTheLevel()
    {
        Level();
        // Can, bottle and tire form one group; the tire needs Lifting1, bought with the 6 metal
        // the first two pay.
        Run("enter Robot Can", "press e", "enter Fabric Can", "enter Robot Bottle", "press e", "enter Fabric Bottle",
            "enter Shop Robot", "click Buy Lifting1", "enter Robot Tire", "press e", "enter Fabric Tire", "wait 1");
        Assert.True(Shown("Plant1") && !Shown("Plant2") && !Shown("WinCanvas"));
        // One second after the group is cleared, Plant1 is shown and part-grown between 0.5 and
        // 0.7, and the growth sound has played exactly once.
        Assert.InRange(Get<Transform>("Plant1").localScale.x, 0.5f, 0.7f);
        Assert.Equal(1, Get<AudioSource>("Main Camera").plays);
        Run("click Buy Lifting2", "enter Robot Fridge", "press e", "enter Fabric Fridge", "wait 2");
        // The fridge clears the last group: Plant2 appears, the win canvas shows, and Plant1
        // reaches its full scale of 1.2; the title scene loads after 3 more seconds.
        Assert.True(Shown("Plant2") && Shown("WinCanvas") && Get<Transform>("Plant1").localScale.x == 1.2f);
        Assert.Contains("scene loaded TitleScreen", Run("wait 3"));
    }

    [Fact]
    public void WaterSendsTheRobotAndItsWasteBack()
    {
        Level();
        Run("enter Robot Can", "press e");
        Robot.transform.position = new Vector3(2, 0, 2);
        Run("touch Robot Sea");
        // The sea sends the robot to the start and its carried can to (0, 0.186, -1), 1 behind the
        // start, with gravity back on.
        Assert.True(Robot.transform.position == new Vector3(0, 0.186f, 0) && Robot.carriedObject == null);
        Assert.True(Get<Transform>("Can").position == new Vector3(0, 0.186f, -1) && Get<Rigidbody>("Can").useGravity);
    }

    [Fact]
    public void SceneryDriftsCirclesAndSpins()
    {
        Level();
        Transform cloud = Get<Transform>("Cloud"), sea = Get<Transform>("Sea"), windmill = Get<Transform>("Windmill");
        Vector3 start = cloud.position;
        Run("wait 0.1");
        // In 0.1 s the cloud moves exactly one unit along (10, 0, 6).
        Assert.True(cloud.position - start == new Vector3(10, 0, 6).normalized);
        cloud.position = new Vector3(10, 0, 6).normalized * 99.9f;
        Run("wait 0.02");
        // Near a distance of 100 from the origin the cloud is put back to a distance between 79
        // and 80.
        Assert.InRange(cloud.position.magnitude, 79, 80);
        // Sea: 1 degree a frame at radius 8, through the wrap at 360 with no jump.
        for (int i = 0; i < 400; i++)
        {
            Vector3 before = sea.position;
            // Each frame moves the sea one degree around a circle of radius 8, a chord of 2 × 8 ×
            // sin(0.5°) ≈ 0.14. 400 frames pass the 360 wrap, and no step may leave the 0.1 to
            // 0.15 range.
            Engine.Frame();
            Assert.InRange(Vector3.Distance(before, sea.position), 0.1f, 0.15f);
        }
        float turned = windmill.rotation.eulerAngles.z;
        Run("wait 0.02");
        // The windmill spins about z, so forward stays (0, 0, 1) while z turns about 2 degrees;
        // the + 360 and % 360 keep the difference positive across the wrap.
        Assert.True(windmill.forward == new Vector3(0, 0, 1));
        Assert.InRange((windmill.rotation.eulerAngles.z - turned + 360) % 360, 1.9f, 2.1f);
    }
}
