/*
 * Defines the game's fixed interface colours as read-only static fields that any screen or effect
 * can read without creating an instance. Each value is a Unity Color built from normalised red,
 * green and blue components between 0 and 1, with alpha defaulting to 1 unless a fourth value is
 * given. The fields share no state and need no call order, because static readonly values are set
 * once when the class is first touched. Color is a struct, so every read hands back a copy, and
 * changing that copy never alters the palette itself.
 */
using UnityEngine;

public static class Palette
{
    /// <summary>
    /// Alpha 0 makes this fully see-through whatever the RGB channels hold, which suits fade-ins
    /// that start invisible and blend towards an opaque colour.
    /// </summary>
    public static readonly Color WhiteTransparent = new Color(1f, 1f, 1f, 0f); // transparent background
    public static readonly Color DarkBack = new Color(0.18f, 0.188f, 0.212f); // background
    public static readonly Color DialogBack = new Color(0.141f, 0.149f, 0.176f); // popup background
    /// <summary>
    /// Holds exactly the same components as DialogBack but is its own field, so either one can be
    /// retuned without touching the other.
    /// </summary>
    public static readonly Color RoundButton = new Color(0.141f, 0.149f, 0.176f); // round button border background
    public static readonly Color ButtonDark = new Color(0.106f, 0.114f, 0.145f); // round button background
    /// <summary>
    /// Integer literals such as 1 and 0 here are promoted to float by the constructor, so 1 means
    /// full intensity and not one step out of 255.
    /// </summary>
    public static readonly Color ButtonBlue = new Color(0.337f, 0.867f, 1); // regular (cyan) button
    public static readonly Color ButtonsGray = new Color(0.576f, 0.659f, 0.698f); // button no and close
    /// <summary>
    /// Green and blue are mixed in as the integers 0, which convert to 0f and leave this an almost
    /// pure red.
    /// </summary>
    public static readonly Color ButtonRed = new Color(0.831f, 0, 0.137f); // button red
    public static readonly Color ButtonGreen = new Color(0.129f, 0.565f, 0.231f); // button green
    public static readonly Color Red = new Color(1, 0.227f, 0.227f); // main (pink) red
    public static readonly Color FactionsShadow = new Color(0.094f, 0.098f, 0.114f); // faction shadow
    public static readonly Color WarningRed = new Color(0.906f, 0.098f, 0.173f); // warning red
    public static readonly Color HighlightRed = new Color(0.863f, 0.192f, 0.286f); // red highlight
    public static readonly Color DarkRed = new Color(0.784f, 0.149f, 0.239f); // dark red
    public static readonly Color GreenLight = new Color(0.314f, 0.937f, 0.212f); // light green
    public static readonly Color Green = new Color(0.161f, 0.62f, 0.086f); // green
    public static readonly Color TextGold = new Color(1, 0.706f, 0f); // gold text
    public static readonly Color TextGray = new Color(0.494f, 0.494f, 0.494f); // GRAY TEXT

    public static readonly Color GrayLight = new Color(0.608f, 0.627f, 0.694f); // light gray
    public static readonly Color Gray = new Color(0.467f, 0.490f, 0.553f); // rich gray
    public static readonly Color GrayMid = new Color(0.459f, 0.459f, 0.459f); // block gray
    public static readonly Color GrayDark = new Color(0.220f, 0.278f, 0.294f); // title gray

    public static readonly Color BombRed = new Color(1f, 0.278f, 0.247f); // bomb red
    public static readonly Color StuffRed = new Color(0.851f, 0.176f, 0.145f); // stuff red
    /// <summary>
    /// The two passion colours differ only in their green and blue balance, so they stay distinct
    /// while sharing the same brightness range.
    /// </summary>
    public static readonly Color PassionBlue = new Color(0.020f, 0.667f, 0.906f); // passion 1 star
    public static readonly Color PassionGreen = new Color(0.020f, 0.906f, 0.647f); // passion 2 star
    public static readonly Color RedSmokeDark = new Color(0.667f, 0f, 0f); // toxic red smoke
    /// <summary>
    /// The fourth argument, 0.278, makes this fog only partly opaque, so whatever sits behind it
    /// stays visible through the tint.
    /// </summary>
    public static readonly Color PlagueFog = new Color(0.663f, 0.741f, 0f, 0.278f); // toxic yellow fog
    /// <summary>
    /// Uses the same 0.278 alpha as PlagueFog, so the two fogs cover the scene equally and differ
    /// only in hue.
    /// </summary>
    public static readonly Color Fog = new Color(0.569f, 0.675f, 0.757f, 0.278f); // cataclysm fog
    public static readonly Color BombsShadows = new Color(0.122f, 0.125f, 0.153f); // shadows under bombs
    public static readonly Color CataclysmRedDark = new Color(0.784f, 0.012f, 0.012f); // cataclysms red dark
    public static readonly Color CataclysmRed = new Color(1, 0.188f, 0.188f); // cataclysms red

    public static readonly Color BuyPurple = new Color(0.573f, 0.098f, 0.796f); // purple security button
    public static readonly Color BuyGreen = new Color(0f, 0.494f, 0.208f); // green security button
    /// <summary>
    /// Shares its components with GrayDark while remaining a separate field, so recolouring titles
    /// does not recolour the close button.
    /// </summary>
    public static readonly Color CloseGray = new Color(0.220f, 0.278f, 0.294f); // GRAY close window button
    public static readonly Color Teal = new Color(0.18f, 0.812f, 0.851f); // Teal counters
    public static readonly Color TealLight = new Color(0.522f, 1f, 0.816f); // Teal coins special

    public static readonly Color Darkness = new Color(0.173f, 0.173f, 0.173f); // darkness material
    public static readonly Color Facebook = new Color(0.149f, 0.212f, 0.820f); // facebook-blue
    public static readonly Color Orange = new Color(1f, 0.641f, 0f); // ad promo: last days label
    /// <summary>
    /// An alpha of 0.6 lets rain drawn in this colour sit over the cataclysm scene without hiding
    /// it.
    /// </summary>
    public static readonly Color CataclysmRain = new Color(0.847f, 0.941f, 1f, 0.6f); // the color of the rain on cataclysm
    /// <summary>
    /// The explicit 1f alpha is the same as the constructor's default and is spelled out only for
    /// clarity.
    /// </summary>
    public static readonly Color AlmostBlack = new Color(0.149f, 0.149f, 0.149f, 1f); // borders for MM

    public static readonly Color MoneyGreen = new Color(0.553f, 0.871f, 0f); // vip number money color
    public static readonly Color VungleGreen = new Color(0.306f, 0.616f, 0.027f); // the color of numbers on vungle screen
    public static readonly Color SoftRed = new Color(1f, 0.078f, 0.235f); // the accent red
    public static readonly Color DarkBlue = new Color(0.059f, 0.282f, 0.741f); // dark blue color
    public static readonly Color HlYellow = new Color(1f, 0.824f, 0f); // star background
    public static readonly Color FriendsBack = new Color(0.251f, 0.263f, 0.298f); // a grey background color
    public static readonly Color GreenConsul = new Color(0.047f, 0.624f, 0.333f); // consul number test color
    public static readonly Color QuestRed = new Color(0.902f, 0.094f, 0.173f); // quest text red
    public static readonly Color Yellow = new Color(0.89f, 1f, 0.141f); // main (yellow) color**
    public static readonly Color StoreButtonGreen = new Color(0.635f, 1f, 0f); // store gem green color**
    public static readonly Color StoreButtonRed = new Color(1f, 0.286f, 0.231f); // store key red color**
    public static readonly Color Violet = new Color(0.514f, 0.224f, 0.871f);
    public static readonly Color MMGreen = new Color(0.404f, 0.863f, 0.157f); // MM creating game button
    public static readonly Color VipBack = new Color(0.482f, 0.133f, 0.478f); // VIP background color
    public static readonly Color VipHighlight = new Color(0.400f, 0.071f, 0.396f); // VIP highlight color
    public static readonly Color VipYellow = new Color(1f, 0.988f, 0f); // vip gold text color
    public static readonly Color VipText = new Color(0.945f, 0.537f, 0.008f); // vip gold orange text color
    public static readonly Color VipBlue = new Color(0.075f, 0.722f, 0.882f); // vip shine blue color
    public static readonly Color RewardedVideo = new Color(0.855f, 0.510f, 0.886f); // rewarded video purple background
    /// <summary>
    /// A near-white with a slightly lower blue channel, which gives the clouds a warm tint instead
    /// of pure white.
    /// </summary>
    public static readonly Color Cloud = new Color(0.965f, 0.965f, 0.929f); // the white color of clouds in the game
}
