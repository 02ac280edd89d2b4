/*
 * Checks the rules and refusals behind the jobs: weight limits on grabbing, the prompt cone,
 * upgrade and price checks, menu state, hover limits and waste that is not carried. Like the job
 * tests, each test plays commands in order and asserts between steps, often setting metal,
 * position or rotation directly to reach a branch. The last test builds its own collector object
 * outside the scene and drives it with SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Game
{
    [Fact]
    public void WeightDecidesWhatCanBeGrabbed()
    {
        Level();
        Run("enter Robot Can", "press e");
        Assert.Equal("Can", Robot.carriedObject.name);
        // Without Lifting1 neither the fridge nor the tire can be grabbed, so the press leaves the
        // robot empty-handed.
        Run("press e", "exit Robot Can", "enter Robot Fridge", "enter Robot Tire", "press e");
        Assert.True(Robot.carriedObject == null);
        Robot.MetalInventory = 8;
        // Once Lifting1 is bought with 8 metal, the tire can be grabbed; Lifting2 is needed for
        // the fridge.
        Run("enter Shop Robot", "click Buy Lifting1", "press e");
        Assert.Equal("Tire", Robot.carriedObject.name);
        Run("press e", "press e");
        Assert.True(Robot.carriedObject == null);
        Run("click Buy Lifting2", "press e");
        Assert.Equal("Fridge", Robot.carriedObject.name);
    }

    [Fact]
    public void PlayerPromptsTheNearestLiftableWasteInItsConeAndForgetsDestroyedWaste()
    {
        Level();
        Run("enter Robot Can", "enter Robot Fridge", "enter Robot Bottle");
        // Of the three wastes entered, only the can is prompted. Turning the robot 180 degrees
        // takes it out of the cone.
        Assert.True(Shown("CanPrompt") && !Shown("BottlePrompt") && !Shown("FridgePrompt"));
        Robot.transform.rotation = Quaternion.Euler(0, 180, 0);
        Run("wait 0.02");
        Assert.False(Shown("CanPrompt"));
        Robot.transform.rotation = Quaternion.identity;
        Run("press e");
        Assert.True(Robot.carriedObject.name == "Can" && Shown("BottlePrompt"));
        // The can is destroyed at the waste machine and must leave the list, so of the three
        // entered only the bottle and the fridge remain.
        Run("enter WasteMachine Robot", "wait 0.02");
        Assert.Equal(2, Robot.trashList.Count);
    }

    [Fact]
    public void MagnetAndTeleportNeedTheirUpgrades()
    {
        Level();
        Robot.transform.position = new Vector3(0, 0.186f, 0.5f);
        // With no upgrades, holding m leaves the can still and pressing t leaves the robot where
        // it is.
        Run("enter Robot Can", "hold m 0.2", "press t");
        Assert.True(Get<Rigidbody>("Can").velocity == default && Robot.transform.position == new Vector3(0, 0.186f, 0.5f));
    }

    [Fact]
    public void ShopTakesTheExactCostAndNeverSellsTwice()
    {
        Level(3);
        // Lifting1 takes all 3 metal, so the 2-metal magnet is refused, and only one upgrade is
        // unlocked.
        Run("enter Shop Robot", "click Buy Lifting1", "click Buy Magnet");
        Assert.True(Robot.MetalInventory == 0 && UpgradeManager.Instance.UnlockedUpgrades.Count == 1);
        Run("exit Shop Robot", "enter Shop Robot");
        // After the shop is reopened, the unaffordable magnet is red (r == 1) and the bought
        // Lifting1 is not.
        Assert.True(Get<Text>("Magnet Text").color.r == 1 && Get<Text>("Lifting1 Text").color.r < 1);
        Robot.MetalInventory = 9;
        // A second purchase of an owned upgrade takes no metal even when there is enough.
        Run("click Buy Lifting1");
        Assert.True(Robot.MetalInventory == 9 && UpgradeManager.Instance.UnlockedUpgrades.Count == 1);
    }

    [Fact]
    public void UnlockAreasCheckMetalAndUpgradeAndLeaveOtherMenusAlone()
    {
        Level(2);
        UnlockArea gate = Get<UnlockArea>("Gate"), rock = Get<UnlockArea>("Rock");
        // At 2 metal the gate refuses, and without Lifting2 so does the rock.
        Assert.False(gate.CheckUnlock() || rock.CheckUnlock());
        Robot.MetalInventory = 8;
        Run("enter Shop Robot", "click Buy Lifting2");
        Assert.True(gate.CheckUnlock() && rock.CheckUnlock());
        Run("enter Gate Robot", "enter Rock Robot");
        // While the gate menu is open, entering the rock opens nothing, and leaving the rock keeps
        // interactableOpen; only leaving the gate resets the state.
        Assert.True(Shown("GateMenu") && !Shown("RockMenu"));
        Run("exit Rock Robot");
        Assert.Equal(IngameStateManager.States.interactableOpen, IngameStateManager.Instance.State);
        Run("exit Gate Robot");
        Assert.Equal(IngameStateManager.States.noState, IngameStateManager.Instance.State);
    }

    [Fact]
    public void RobotNeitherDrivesNorTurnsWhileUiOpenOrPlayingAnimation()
    {
        Level();
        foreach (IngameStateManager.States state in new[] { IngameStateManager.States.uiOpen, IngameStateManager.States.playingAnimation })
        {
            // The state is set directly, bypassing any menu, to check that both blocking states
            // stop driving and turning.
            IngameStateManager.Instance.SetState(state);
            Run("axis Vertical 1 0.2", "axis Horizontal 1 0.2");
            Assert.True(Get<Rigidbody>("Robot").velocity.z == 0 && Robot.transform.rotation.eulerAngles.y == 0);
        }
    }

    [Fact]
    public void HoverWithWasteNeedsHoverWithTrashAndComesOnceAJump()
    {
        Level(9);
        Rigidbody body = Get<Rigidbody>("Robot");
        // While waste is carried, Hover alone does not engage, so gravity stays on.
        Run("enter Shop Robot", "click Buy Jump", "click Buy Hover", "enter Robot Can", "press e", "press Jump", "press Jump");
        Assert.True(body.useGravity);
        Run("click Buy HoverWithTrash", "press Jump");
        Assert.False(body.useGravity);
        Run("wait 2", "press Jump");
        Assert.True(body.useGravity);
        // After landing on the planet, the second press hovers again, so hovering is allowed once
        // per jump.
        Run("touch Robot Planet", "press Jump", "press Jump");
        Assert.False(body.useGravity);
    }

    [Fact]
    public void LevelGoesOnWhileAGroupHoldsWaste()
    {
        Level(5);
        // The fridge alone clears Plant2's group. Plant1's group still holds waste, so even after
        // 5 s there is no win and the state stays noState.
        Run("enter Shop Robot", "click Buy Lifting2", "enter Robot Fridge", "press e", "enter Fabric Fridge", "wait 5");
        Assert.True(Shown("Plant2") && !Shown("Plant1") && !Shown("WinCanvas"));
        Assert.Equal(IngameStateManager.States.noState, IngameStateManager.Instance.State);
    }

    [Fact]
    public void FabricAndWaterLeaveWasteThatIsNotCarried()
    {
        Level();
        Get<Transform>("Can").position = new Vector3(1, 1, 1);
        Robot.transform.position = new Vector3(2, 0, 2);
        // The can is not carried, so the fabric pays nothing and the sea moves only the robot.
        Run("enter Fabric Can", "touch Robot Sea");
        Assert.True(Robot.MetalInventory == 0 && Shown("Can"));
        Assert.True(Get<Transform>("Can").position == new Vector3(1, 1, 1) && Robot.transform.position == new Vector3(0, 0.186f, 0));
    }

    [Fact]
    public void CollectTrashGrabsTheFirstLiftableWasteInItsConeAndDropsIt()
    {
        Level(3);
        GameObject collector = new GameObject("Collector");
        // Turned 180 degrees, the collector faces minus z, so one unit ahead of it is (0, 0, -1).
        collector.transform.rotation = Quaternion.Euler(0, 180, 0);
        CollectTrash collect = collector.AddComponent<CollectTrash>();
        collect.lifting1 = Robot.lifting1;
        // The tire enters first but is too heavy without Lifting1, so the first press takes the
        // can, the next liftable one in the cone.
        collector.SendMessage("OnTriggerEnter", Get<Collider>("Tire"));
        collector.SendMessage("OnTriggerEnter", Get<Collider>("Can"));
        Run("press space");
        Assert.Equal("Can", collect.carriedObject.name);
        Run("press space");
        Run("enter Shop Robot", "click Buy Lifting1", "press space");
        Rigidbody tire = Get<Rigidbody>("Tire");
        // Once Lifting1 is bought, the tire is carried as kinematic with collisions off, and
        // dropping it restores both.
        Assert.True(collect.carriedObject == tire.gameObject && tire.isKinematic && !tire.detectCollisions);
        Assert.True(tire.transform.position == new Vector3(0, 0, -1));
        Run("press space");
        Assert.True(collect.carriedObject == null && !tire.isKinematic && tire.detectCollisions);
    }
}
