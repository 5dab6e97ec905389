/*
 * Groups one Range per axis and applies each Range operation to the matching Vector3 component. A
 * box is therefore tested, clamped, wrapped or sampled axis by axis.
 */
using System;

using UnityEngine;

[Serializable]
public class Range3D
{
	public Range x;

	public Range y;

	public Range z;

	public Range3D()
	{
		x = new Range( 0f, 0f );
		y = new Range( 0f, 0f );
		z = new Range( 0f, 0f );
	}

	public Range3D( Range3D range3D )
	{
		// The copy constructor builds new Range objects, so the copy changes independently of the
		// source.
		x = new Range( range3D.x );
		y = new Range( range3D.y );
		z = new Range( range3D.z );
	}
	
	public Range3D( Range x, Range y, Range z )
	{
		// These keep the given Range references, so later changes to those objects show in this
		// box.
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Range3D( Vector2 limitsX, Vector2 limitsY, Vector2 limitsZ )
	{
		x = new Range( limitsX );
		y = new Range( limitsY );
		z = new Range( limitsZ );
	}

	public bool Contains( Vector3 value )
	{
		return x.Contains( value.x ) && y.Contains( value.y ) && z.Contains( value.z );
	}

	public Vector3 GetRandom()
	{
		return new Vector3( x.GetRandom(), y.GetRandom(), z.GetRandom() );
	}

	public Vector3 Limit( Vector3 value )
	{
		return new Vector3( x.Limit( value.x ), y.Limit( value.y ), z.Limit( value.z ) );
	}

	public Vector3 LimitLoop( Vector3 value )
	{
		return new Vector3( x.LimitLoop( value.x ), y.LimitLoop( value.y ), z.LimitLoop( value.z ) );
	}

	public void LimitLoop( Inertia3D inertia )
	{
		x.LimitLoop( inertia.x );
		y.LimitLoop( inertia.y );
		z.LimitLoop( inertia.z );
	}

	public Vector3 Lerp( float value )
	{
		// Uses one t for all axes, so t = 0.5 gives the centre of the box.
		return new Vector3( x.Lerp( value ), y.Lerp( value ), z.Lerp( value ) );
	}

	public Vector3 Lerp( float valueX, float valueY, float valueZ )
	{
		return new Vector3( x.Lerp( valueX ), y.Lerp( valueY ), z.Lerp( valueZ ) );
	}

	public Vector3 Lerp( Vector3 value )
	{
		return new Vector3( x.Lerp( value.x ), y.Lerp( value.y ), z.Lerp( value.z ) );
	}

	/// <summary>
	/// min and max build new vectors on each call. They reflect the current ranges but cannot write
	/// back to them.
	/// </summary>
	public Vector3 min { get { return new Vector3( x.min, y.min, z.min ); } }

	public Vector3 max { get { return new Vector3( x.max, y.max, z.max ); } }
}
