/*
 * Tests the launch subscription offer. While it is open it blocks taps on the menu behind it. It
 * ignores Back until it has fully appeared. After it closes it reports analytics, and it restores
 * its close button after a purchase flow.
 */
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

    [Fact]
    public void Back_on_the_launch_offer_does_what_its_close_button_does_once_it_shows()
    {
        Boot();
        // This Back comes before the offer has finished appearing, so the dialog must survive it;
        // the second Back, after two more seconds, closes it.
        Back();
        Assert.NotNull(Object.FindObjectOfType<SubscriptionDialog>());
        Wait(2);
        Back();
        Assert.False(SubscriptionDialog.Shown);
        Assert.Contains("Analytics startup_subscription_dialog {step=skip}", Logs);
        Assert.Contains(Logs, l => l.StartsWith("Analytics vip_screen_is_used "));
    }

    [Fact]
    public void The_offer_comes_back_from_a_purchase_with_its_close_button_full_size()
    {
        Boot(3.2f);
        var close = Object.FindObjectOfType<SubscriptionDialog>().GetComponentInChildren<KSpriteButton>();
        // Holding the price button for eight seconds runs the purchase flow; the close button
        // captured before it must return to unit scale afterwards.
        Tap("3 days free, then $7.99 a week", 8);
        Assert.Equal(Vector3.one, close.Scale);
    }
}
