/*
 * Math helpers over Unity value types: random values and ranges, unclamped linear interpolation,
 * absolute values and point distances. The non-generic XMath holds typed overloads. XMath<T> picks
 * one of them at run time by switching on typeof(T).Name, which lets Tween<T> interpolate a
 * property of any listed type through one generic call. Random values come from
 * UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class XMath
{

	public static float random
	{
		get { return Random.value; }
	}

	/// <summary>
	/// The cast truncates toward zero, so (0, 3) gives 3 only on an exact 3.0 draw, and in (−3, 3)
	/// a draw of −2.7 becomes −2.
	/// </summary>
	public static int RandomRange(int p_min, int p_max)
	{
		return (int) Random.Range((float) p_min, (float) p_max);
	}	

	/// <summary>
	/// Uses the same float draw and truncation as the int overload, and the result is an int.
	/// </summary>
	public static int RandomRange(uint p_min, uint p_max)
	{
		return (int) Random.Range((float) p_min, (float) p_max);
	}	

	/// <summary>
	/// Draws a code point between the first characters with Unity's int Range, which excludes the
	/// maximum: "a" and "d" give "a", "b" or "c".
	/// </summary>
	public static string RandomRange(string p_min, string p_max)
	{
		return char.ConvertFromUtf32(Random.Range(char.ConvertToUtf32(p_min, 0), char.ConvertToUtf32(p_max, 0)));
	}	

	public static float RandomRange(float p_min, float p_max)
	{
		return Random.Range(p_min, p_max);
	}	

	/// <summary>
	/// The draw is made at float precision.
	/// </summary>
	public static double RandomRange(double p_min, double p_max)
	{
		return Random.Range((float) p_min, (float) p_max);
	}	

	/// <summary>
	/// Each component takes its own draw, so the result can lie anywhere in the box spanned by the
	/// two corners.
	/// </summary>
	public static Vector2 RandomRange(Vector2 p_min, Vector2 p_max)
	{
		return new Vector2(Lerp(p_min.x, p_max.x, random), Lerp(p_min.y, p_max.y, random));
	}	

	public static Vector3 RandomRange(Vector3 p_min, Vector3 p_max)
	{
		return new Vector3(Lerp(p_min.x, p_max.x, random), Lerp(p_min.y, p_max.y, random), Lerp(p_min.z, p_max.z, random));
	}	

	public static Vector4 RandomRange(Vector4 p_min, Vector4 p_max)
	{
		return new Vector4(Lerp(p_min.x, p_max.x, random), Lerp(p_min.y, p_max.y, random), Lerp(p_min.z, p_max.z, random), Lerp(p_min.w, p_max.w, random));
	}	

	public static Quaternion RandomRange(Quaternion p_min, Quaternion p_max)
	{
		return Lerp(p_min, p_max, random);
	}

	/// <summary>
	/// A single draw is shared by all four fields, so the result lies on the straight path between
	/// the two rects.
	/// </summary>
	public static Rect RandomRange(Rect p_min, Rect p_max)
	{
		return Lerp(p_min, p_max, random);
	}
	
	public static Color RandomRange(Color p_min, Color p_max)
	{
		return new Color(Lerp(p_min.r, p_max.r, random), Lerp(p_min.g, p_max.g, random), Lerp(p_min.b, p_max.b, random), Lerp(p_min.a, p_max.a, random));
	}

	/// <summary>
	/// Fills 0..n−1, then n times moves a randomly picked entry to the end: for n = 3, picking
	/// index 0 turns [0,1,2] into [1,2,0]. A length of zero gives an empty array.
	/// </summary>
	public static int[] RandomIndexList(int p_length)
	{
		List<int> indexList = new List<int>(p_length);
		for (int i = 0; i < p_length; i++)
		{
			indexList.Add(i);
		}
		for (int i = 0; i < p_length; i++)
		{
			int p = Random.Range(0, p_length);
			int leaf = indexList[p];
			indexList.RemoveAt(p);
			indexList.Add(leaf);
		}
		return indexList.ToArray();
	}

	/// <summary>
	/// Distance in the horizontal plane, ignoring y.
	/// </summary>
	public static float XZDistance(Vector3 p1, Vector3 p2)
	{
		Vector3 delta = p2 - p1;
		delta.y = 0;
		return delta.magnitude;
	}

	public static Vector3 XZPosition(Vector3 p)
	{
		return new Vector3(p.x, 0, p.z);
	}

	public static Vector4 Abs(Vector4 v)
	{
		return new Vector4(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z), Mathf.Abs(v.w));
	}

	public static Vector3 Abs(Vector3 v)
	{
		return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
	}

	public static Vector2 Abs(Vector2 v)
	{
		return new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
	}

	/// <summary>
	/// Truncates toward zero: Lerp(0, 3, 0.5) is 1.5, returned as 1.
	/// </summary>
	public static int Lerp(int v0, int v1, float r)
	{
		return (int) (v0 + (v1 - v0)*r);
	}

	public static uint Lerp(uint v0, uint v1, float r)
	{
		// Subtracting as long keeps v1 < v0 from wrapping: going from 10 to 4 at 0.5 gives 10 +
		// (−6)·0.5 = 7.
		return (uint) (v0 + ((long) v1 - v0)*r);
	}

	public static float Lerp(float v0, float v1, float r)
	{
		// r isn't clamped, so eased ratios outside 0..1 extrapolate past either end.
		return v0 + (v1 - v0)*r;
	}

	public static double Lerp(double v0, double v1, float r)
	{
		return v0 + (v1 - v0)*r;
	}

	public static Vector2 Lerp(Vector2 v0, Vector2 v1, float r)
	{
		return v0 + (v1 - v0)*r;
	}

	public static Vector3 Lerp(Vector3 v0, Vector3 v1, float r)
	{
		return v0 + (v1 - v0)*r;
	}

	public static Vector4 Lerp(Vector4 v0, Vector4 v1, float r)
	{
		return v0 + (v1 - v0)*r;
	}

	/// <summary>
	/// Blends the four components without renormalizing: halfway between (0,0,0,1) and (1,0,0,0)
	/// gives (0.5,0,0,0.5), whose length is about 0.707.
	/// </summary>
	public static Quaternion Lerp(Quaternion v0, Quaternion v1, float r)
	{
		Vector4 v = new Vector4(v0.x, v0.y, v0.z, v0.w);
		Vector4 v2 = new Vector4(v1.x, v1.y, v1.z, v1.w);
		v += (v2 - v)*r;
		return new Quaternion(v.x, v.y, v.z, v.w);
	}

	public static Color Lerp(Color v0, Color v1, float r)
	{
		return v0 + (v1 - v0)*r;
	}

	public static Rect Lerp(Rect v0, Rect v1, float r)
	{
		Rect rect = v0;
		rect.x = Lerp(v0.x, v1.x, r);
		rect.y = Lerp(v0.y, v1.y, r);
		rect.width = Lerp(v0.width, v1.width, r);
		rect.height = Lerp(v0.height, v1.height, r);
		return rect;
	}

	/// <summary>
	/// Uses Pythagoras, taking the squared distance to the origin minus the squared projection on
	/// the unit direction: point (3,4,0), origin zero and direction x give √(25−9) = 4.
	/// </summary>
	public static float PointLineDistance(Vector3 point, Vector3 lineOrigin, Vector3 lineDirection)
	{
		Vector3 delta = point - lineOrigin;
		float m = delta.magnitude;
		float d = Vector3.Dot(delta, lineDirection.normalized);
		return Mathf.Sqrt(m*m - d*d);
	}

	/// <summary>
	/// Projects onto the segment. Before the start it returns the distance to start, past the end
	/// the distance to end, otherwise the perpendicular distance: for segment (0,0,0)–(2,0,0) and
	/// point (3,1,0), d is 3 ≥ 2, so the result is √2.
	/// </summary>
	public static float PointSegmentDistance(Vector3 point, Vector3 start, Vector3 end)
	{
		Vector3 delta = point - start;
		Vector3 segment = end - start;
		float m = segment.magnitude;
		segment = segment.normalized;
		float d = Vector3.Dot(delta,segment);
		if (d <= 0) return delta.magnitude;
		if (d >= m) return (point-end).magnitude;
		m = delta.magnitude;
		return Mathf.Sqrt(m*m - d*d); 
	}
}

public class XMath<T>
{
	/// <summary>
	/// Picks a random value by type name; Int32, UInt32 and String have no case here and give
	/// default(T).
	/// </summary>
	public static T random
	{
		get
		{
			switch (typeof(T).Name)
			{
				case "Single":
					return (T) (object) XMath.random;
				case "Double":
					return (T) (object) (double) XMath.random;
				case "Vector2":
					// Samples a direction on the unit sphere, flattens it to XZ and renormalizes
					// it, then returns it as (x, z).
					Vector3 v2 = Random.onUnitSphere;
					v2.y = 0;
					v2.Normalize();
					return (T) (object) new Vector2(v2.x, v2.z);
				case "Vector3":
					return (T) (object) Random.onUnitSphere;
				case "Vector4":
					Vector4 v4 = Vector4.one*XMath.random;
					v4.Normalize();
					return (T) (object) v4;
				case "Color":
					return (T) (object) new Color(XMath.random, XMath.random, XMath.random, 1.0f);
				case "Quaternion":
					return (T) (object) Random.rotation;
				case "Rect":
					return (T) (object) new Rect(0, 0, XMath.random, XMath.random);
				default:
					return default(T);
			}
		}
	}

	public static T RandomRange(T v0, T v1)
	{
		// C# has no direct conversion between T and a concrete type, so each case goes through
		// object.
		switch (typeof(T).Name)
		{
			case "Int32":
				return (T) (object) XMath.RandomRange((int)(object) v0, (int)(object) v1);
			case "UInt32":
				return (T) (object) XMath.RandomRange((uint)(object) v0, (uint)(object) v1);
			case "String":
				return (T) (object) XMath.RandomRange((string)(object) v0, (string)(object) v1);
			case "Single":
				return (T) (object) XMath.RandomRange((float)(object) v0, (float)(object) v1);
			case "Double":
				return (T) (object) XMath.RandomRange((double)(object) v0, (double)(object) v1);
			case "Vector2":
				return (T) (object) XMath.RandomRange((Vector2)(object) v0, (Vector2)(object) v1);
			case "Vector3":
				return (T) (object) XMath.RandomRange((Vector3)(object) v0, (Vector3)(object) v1);
			case "Vector4":
				return (T) (object) XMath.RandomRange((Vector4)(object) v0, (Vector4)(object) v1);
			case "Color":
				return (T) (object) XMath.RandomRange((Color)(object) v0, (Color)(object) v1);
			case "Quaternion":
				return (T) (object) XMath.RandomRange((Quaternion)(object) v0, (Quaternion)(object) v1);
			case "Rect":
				return (T) (object) XMath.RandomRange((Rect)(object) v0, (Rect)(object) v1);
			default:
				return default(T);
		}
	}

	/// <summary>
	/// Tween&lt;T&gt; calls this on every update; types without a case, string among them, give
	/// default(T).
	/// </summary>
	public static T Lerp(T v0, T v1, float r)
	{
		switch (typeof(T).Name)
		{
			case "Int32":
				return (T) (object) XMath.Lerp((int)(object) v0, (int)(object) v1, r);
			case "UInt32":
				return (T) (object) XMath.Lerp((uint)(object) v0, (uint)(object) v1, r);
			case "Single":
				return (T) (object) XMath.Lerp((float)(object) v0, (float)(object) v1, r);
			case "Double":
				return (T) (object) XMath.Lerp((double)(object) v0, (double)(object) v1, r);
			case "Vector2":
				return (T) (object) XMath.Lerp((Vector2)(object) v0, (Vector2)(object) v1, r);
			case "Vector3":
				return (T) (object) XMath.Lerp((Vector3)(object) v0, (Vector3)(object) v1, r);
			case "Vector4":
				return (T) (object) XMath.Lerp((Vector4)(object) v0, (Vector4)(object) v1, r);
			case "Color":
				return (T) (object) XMath.Lerp((Color)(object) v0, (Color)(object) v1, r);
			case "Quaternion":
				return (T) (object) XMath.Lerp((Quaternion)(object) v0, (Quaternion)(object) v1, r);
			case "Rect":
				return (T) (object) XMath.Lerp((Rect)(object) v0, (Rect)(object) v1, r);
			default:
				return default(T);
		}
	}

	/// <summary>
	/// Only vector types have cases; any other T, floats included, gives default(T).
	/// </summary>
	public static T Abs(T v0)
	{
		switch (typeof(T).Name)
		{
			case "Vector2":
				return (T) (object) XMath.Abs((Vector2)(object) v0);
			case "Vector3":
				return (T) (object) XMath.Abs((Vector3)(object) v0);
			case "Vector4":
				return (T) (object) XMath.Abs((Vector4)(object) v0);
			default:
				return default(T);
		}
	}
}
