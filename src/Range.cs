/*
 * Holds a float interval and maps, clamps, tests and wraps values against it.
 */
using UnityEngine;

[System.Serializable]
public class Range
{
	public float min;

	public float max;

	public Range( float min = 0, float max = 0 )
	{
		this.min = min;
		this.max = max;
	}

	public Range( Vector2 limits )
	{
		min = limits.x;
		max = limits.y;
	}

	public Range( Range range )
	{
		min = range.min;
		max = range.max;
	}

	public float Lerp( float value )
	{
		return Mathf.Lerp( min, max, value );
	}

	public float Percentage( float value )
	{
		// This is the inverse of Lerp, clamped to 0..1. With 10..20, 15 gives 0.5 and 25 gives 1.
		return Mathf.Clamp01( ( value - min ) / ( max - min ) );
	}

	public bool Contains( float value )
	{
		return value >= min && value <= max;
	}

	public float GetRandom()
	{
		return Random.Range( min, max );
	}

	public float Limit( float value )
	{
		if ( value < min ) return min;
		if ( value > max ) return max;
		return value;
	}

	public float LimitLoop( float value )
	{
		// Wraps by the overshoot once. With 0..360, 370 gives 10 and -20 gives 340.
		if ( value < min )
			return max - ( min - value );

		if ( value > max )
			return min + ( value - max );

		return value;
	}

	/// <summary>
	/// Wraps the inertia's value and target around the range
	/// </summary>
	public void LimitLoop( Inertia inertia )
	{
		// Shifts value and target by the same range width, so the gap between them is kept. The
		// test uses the target, not the value.
		if ( inertia.target < min )
		{
			inertia.value = max - ( min - inertia.value );
			inertia.target = max - ( min - inertia.target );
		}
		else if ( inertia.target > max )
		{
			inertia.value = min + ( inertia.value - max );
			inertia.target = min + ( inertia.target - max );
		}
	}
}
