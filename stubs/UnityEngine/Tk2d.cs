// Stand-in for 2D Toolkit: a camera with a native resolution and the screen's extents, sprites
// (missing art is a blank placeholder of a fixed size) and a text mesh whose size is estimated
// from the font size and the characters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionWidth = 720;
    public int nativeResolutionHeight = 1280;

    /// <summary>
    /// The visible area in world units, centred on the native area: a screen wider than the
    /// native aspect shows more width, a taller one more height.
    /// </summary>
    public Rect ScreenExtents
    {
        get
        {
            float w = nativeResolutionWidth, h = nativeResolutionHeight;
            float aspect = (float)EngineLoop.ScreenWidth / EngineLoop.ScreenHeight;
            if (aspect >= w / h) w = h * aspect;
            else h = w / aspect;
            return new Rect((nativeResolutionWidth - w) / 2, (nativeResolutionHeight - h) / 2, w, h);
        }
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    /// <summary>The size every placeholder sprite has, since the art is not here.</summary>
    public static readonly Vector2 PlaceholderSize = new Vector2(64, 64);

    public Vector3 scale = Vector3.one;
    public Color color = Color.white;
    public int SortingOrder;

    public string CollectionPath { get; private set; }
    public string spriteName { get; private set; }

    public void SetSprite(string collectionPath, string name)
    {
        CollectionPath = collectionPath;
        spriteName = name;
    }

    /// <summary>The drawn size: the art's size times the scale.</summary>
    public virtual Vector2 Size { get { return new Vector2(PlaceholderSize.x * Math.Abs(scale.x), PlaceholderSize.y * Math.Abs(scale.y)); } }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = PlaceholderSize;
    public float borderLeft, borderBottom, borderRight, borderTop;

    public void SetBorder(float left, float bottom, float right, float top)
    {
        borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top;
    }

    public override Vector2 Size { get { return new Vector2(dimensions.x * Math.Abs(scale.x), dimensions.y * Math.Abs(scale.y)); } }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string font;
    public int fontSize = 32;
    /// <summary>Lines longer than this many units wrap at spaces (0: no wrapping).</summary>
    public float wordWrapWidth;
    public int SortingOrder;

    /// <summary>The lines as drawn, after wrapping.</summary>
    public string[] Lines
    {
        get
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var longer = line.Length == 0 ? word : line + " " + word;
                    if (wordWrapWidth > 0 && line.Length > 0 && Width(longer) > wordWrapWidth)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else line = longer;
                }
                lines.Add(line);
            }
            return lines.ToArray();
        }
    }

    /// <summary>An estimate: half the font size per character, 1.2 font sizes per line.</summary>
    public Vector2 Size
    {
        get
        {
            var lines = Lines;
            return new Vector2(lines.Max(l => Width(l)) * Math.Abs(scale.x), lines.Length * fontSize * 1.2f * Math.Abs(scale.y));
        }
    }

    private float Width(string line) { return line.Length * fontSize * 0.5f; }
}
