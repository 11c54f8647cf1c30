/*
 * Caches screen metrics taken once from the scene's tk2d camera: the native reference size and its
 * centre, the visible extents, their size, and the ratio of visible size to reference size. All
 * values are read in static initializers, so SceneController.Instance must already hold the camera
 * when DScreen is first used.
 */
using UnityEngine;
using Alpha;

public static class DScreen
{
    public static tk2dCamera Camera {
        get{
            if(!_camera)
                _camera = SceneController.Instance.tk2dCamera;
            return _camera;
        }
    }

	public static Vector3 RefSize { get { return _refSize; } }
    public static Vector3 Center { get { return _center; } }
	public static Vector3 MaxPoint { get { return _maxPoint; } }
	public static Vector3 ZeroPoint { get { return _zeroPoint; } }
	public static Vector3 Size { get { return _size; } }
	public static Vector3 Scale { get { return _scale; } }

    static tk2dCamera _camera;

    public static Texture2D GetTexture()
    {
        if (_tex == null)
        {
            _tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            Color c = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            _tex.SetPixel(0, 0, c);
            _tex.SetPixel(0, 1, c);
            _tex.SetPixel(1, 0, c);
            _tex.SetPixel(1, 1, c);
            _tex.Apply(false);
        }
        return _tex;
    }

    static Texture2D _tex;

	static Vector3 _refSize = new Vector3(Camera.nativeResolutionWidth, Camera.nativeResolutionHeight);
    /// <summary>
    /// The centre is truncated to whole units; an odd width of 1081 gives 540.
    /// </summary>
    static Vector3 _center = new Vector3((int)(Camera.nativeResolutionWidth / 2), (int)(Camera.nativeResolutionHeight / 2));
	static Vector3 _maxPoint = new Vector3(Camera.ScreenExtents.xMax, Camera.ScreenExtents.yMax);
	static Vector3 _zeroPoint = new Vector3(Camera.ScreenExtents.x, Camera.ScreenExtents.y);
	/// <summary>
	/// Static initializers run in textual order. _size and _scale read properties backed by fields
	/// declared above them, so moving them earlier would compute them from zero vectors.
	/// </summary>
	static Vector3 _size = MaxPoint - ZeroPoint;
	static Vector3 _scale = new Vector3(Size.x / RefSize.x,Size.y / RefSize.y,0);
}
