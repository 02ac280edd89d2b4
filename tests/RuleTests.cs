using UnityEngine;
using Xunit;

public class RuleTests : Game
{
    [Fact]
    public void WeightDecidesWhatCanBeGrabbed()
    {
        Level();
        Player player = Get<Player>("Robot");
        Run("enter Robot Can", "press e");
        Assert.Equal("Can", player.carriedObject.name);
        Run("press e", "exit Robot Can", "enter Robot Fridge", "enter Robot Tire", "press e");
        Assert.True(player.carriedObject == null);
        player.MetalInventory = 8;
        Run("enter Shop Robot", "click Buy Lifting1", "press e");
        Assert.Equal("Tire", player.carriedObject.name);
        Run("press e", "press e");
        Assert.True(player.carriedObject == null);
        Run("click Buy Lifting2", "press e");
        Assert.Equal("Fridge", player.carriedObject.name);
    }
}
