/*
 * Checks by exact, case-sensitive name whether an atlas holds a sprite. The UISprite overload
 * looks in that sprite's own atlas.
 */
using System.Linq;

using UnityEngine;

public class NGUIUtil
{
	public static bool HasSprite( UIAtlas atlas, string spriteName )
	{
		return atlas.spriteList.FirstOrDefault( s => s.name == spriteName ) != null;
	}

	public static bool HasSprite( UISprite sprite, string spriteName )
	{
		return sprite.atlas.spriteList.FirstOrDefault( s => s.name == spriteName ) != null;
	}
}
