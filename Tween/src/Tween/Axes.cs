/*
 * Bit flags for axes and colour channels, combined with |, plus a rotation direction choice.
 */
using System;

namespace Tween
{
    /// <summary>
    /// Each axis has its own bit, so XY is 3 and All is 7.
    /// </summary>
    [Flags]
    public enum Axes
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        XY = X | Y,
        All = X | Y | Z
    }

    [Flags]
    public enum ColorChannels
    {
        None = 0,
        R = 1,
        G = 2,
        B = 4,
        A = 8,
        RGB = R | G | B,
        RGBA = RGB | A
    }

    public enum RotationDirection
    {
        ShortestArc,
        Clockwise,
        Counterclockwise
    }
}
