using Alpha;
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
    [Fact]
    public void A_tap_behind_the_launch_offer_does_nothing()
    {
        Boot();
        Tap("play");
        Assert.Null(Object.FindObjectOfType<Gameplay>());
    }
}
