/*
 * Booting for two seconds must show the main menu and the launch subscription offer.
 */
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void Boot_opens_the_main_menu_and_the_launch_offer()
    {
        Boot(2f);
        Assert.Contains("MAIN MENU", Texts());
        Assert.True(SubscriptionDialog.Shown);
    }
}
