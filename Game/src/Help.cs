/*
 * Small helpers: the shared random generator, colour opacity, money formatting and vector offsets.
 */
using System.Globalization;
using UnityEngine;

public static class Help
{
	private static readonly System.Random _random = new System.Random();

	public static System.Random Random
	{
		get { return _random; }
	}

	/// <summary>
	/// The colour with its alpha replaced.
	/// </summary>
	public static Color SetOpacity(this Color c, float alpha)
	{
		c.a = alpha;
		return c;
	}

	/// <summary>
	/// The amount as money text, the same in every language: 1500000 gives "$1,500,000" and
	/// -100000 gives "-$100,000".
	/// </summary>
	public static string FormatMoney(int value)
	{
		return (value < 0 ? "-$" : "$") + System.Math.Abs((long)value).ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The vector moved by x, y and z.
	/// </summary>
	public static Vector3 Translate(Vector3 v, float x, float y, float z)
	{
		return new Vector3(v.x + x, v.y + y, v.z + z);
	}
}
