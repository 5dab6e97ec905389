/*
 * Checks value helpers by direct calls, with no simulated time: Range and Range3D arithmetic,
 * wrapping of Inertia pairs, XML and binary saving and loading, plural formatting, and the path
 * rules of TexturePacker atlas settings. Range3D is expected to give the same results as three
 * separate Ranges, one for each axis.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ValueTests {

	[Fact]
	public void RangeLerpsMeasuresContainsLimitsAndLoopsValuesAndInertias() {
		Range range = new Range( 10, 20 );
		// Lerp and Percentage clamp, so Lerp(2) gives 20 and Percentage(25) gives 1; LimitLoop
		// wraps by the width 10, so 23 gives 13 and 8 gives 18.
		Assert.Equal( new[] { 15f, 20f, 0.5f, 0f, 1f, 10f, 20f, 12f, 13f, 18f, 15f }, new[] { range.Lerp( 0.5f ), range.Lerp( 2 ), range.Percentage( 15 ), range.Percentage( 5 ), range.Percentage( 25 ),
			range.Limit( 5 ), range.Limit( 25 ), range.Limit( 12 ), range.LimitLoop( 23 ), range.LimitLoop( 8 ), range.LimitLoop( 15 ) } );
		// Both ends count as inside.
		Assert.True( range.Contains( 10 ) && range.Contains( 20 ) && !range.Contains( 9.5f ) && !range.Contains( 20.5f ) );
		Inertia up = new Inertia { value = 19, target = 22 }, down = new Inertia { value = 12, target = 8 }, inside = new Inertia { value = 25, target = 15 };
		range.LimitLoop( up );
		range.LimitLoop( down );
		range.LimitLoop( inside );
		// Wrapping follows the target and moves value by the same 10, so the gap between them is
		// kept: up's target 22 becomes 12 and its value 19 becomes 9. inside has its target in
		// range and is left alone, even with value 25.
		Assert.Equal( new[] { 9f, 12f, 22f, 18f, 25f, 15f }, new[] { up.value, up.target, down.value, down.target, inside.value, inside.target } );
		List<float> random = Enumerable.Range( 0, 100 ).Select( i => range.GetRandom() ).ToList();
		Assert.True( random.All( range.Contains ) && random.Min() < 12 && random.Max() > 18 );
	}

	[Fact]
	public void Range3DAppliesEachAxisItsOwnRange() {
		Range3D range = new Range3D( new Vector2( 0, 10 ), new Vector2( 10, 20 ), new Vector2( -5, 5 ) );
		// Axes are 0..10, 10..20 and -5..5; LimitLoop(12, 8, 6) wraps each axis by its own width
		// of 10, giving 2, 18 and -4.
		Assert.Equal( new[] { new Vector3( 5, 15, 0 ), new Vector3( 0, 20, 0 ), new Vector3( 10, 10, -5 ), new Vector3( 0, 20, 3 ), new Vector3( 2, 18, -4 ) },
			new[] { range.Lerp( 0.5f ), range.Lerp( new Vector3( 0, 1, 0.5f ) ), range.Lerp( 1, 0, 0 ), range.Limit( new Vector3( -1, 25, 3 ) ), range.LimitLoop( new Vector3( 12, 8, 6 ) ) } );
		Assert.True( range.Contains( new Vector3( 10, 10, 0 ) ) && !range.Contains( new Vector3( 5, 5, 0 ) ) && !range.Contains( new Vector3( 5, 15, 6 ) ) );
		Inertia3D inertia = new Inertia3D();
		inertia.x.target = 11;
		inertia.y.target = 15;
		inertia.z.target = -6;
		range.LimitLoop( inertia );
		// The x target 11 wraps to 1 and its value 0 moves to -10; the z target -6 wraps to 4 and
		// its value moves to 10; y's target is inside its range, so y is unchanged.
		Assert.Equal( new[] { -10f, 1f, 0f, 15f, 10f, 4f }, new[] { inertia.x.value, inertia.x.target, inertia.y.value, inertia.y.target, inertia.z.value, inertia.z.target } );
		List<Vector3> random = Enumerable.Range( 0, 100 ).Select( i => range.GetRandom() ).ToList();
		Assert.True( random.All( range.Contains ) && random.Min( v => v.z ) < -3 && random.Max( v => v.z ) > 3 );
	}

	[Serializable]
	public class Saved {
		public string name;
		public string note;
		public List<int> values;
	}

	[Theory]
	[InlineData( ObjectXMLSerializer<Saved>.SerializedFormat.Document )]
	[InlineData( ObjectXMLSerializer<Saved>.SerializedFormat.Binary )]
	public void ObjectXMLSerializerLoadsBackWhatItSaved( ObjectXMLSerializer<Saved>.SerializedFormat format ) {
		string path = Path.Combine( Host.TempFolder(), "saved" );
		// The longer object is written first, so loading the shorter second save shows that
		// nothing of the first file is left to break the read.
		ObjectXMLSerializer<Saved>.Save( new Saved { name = "a long name to be overwritten", note = "", values = Enumerable.Range( 0, 40 ).ToList() }, path, format );
		// The non-ASCII name checks the text encoding round trip, and note checks that an empty
		// string stays empty rather than null.
		ObjectXMLSerializer<Saved>.Save( new Saved { name = "Jardín", note = "", values = new List<int> { 3, 1 } }, path, format );
		Saved loaded = ObjectXMLSerializer<Saved>.Load( path, format );
		Assert.Equal( "Jardín", loaded.name );
		Assert.Equal( "", loaded.note );
		Assert.Equal( new[] { 3, 1 }, loaded.values );
		if( format == ObjectXMLSerializer<Saved>.SerializedFormat.Binary ) return;
		// The XML form writes an empty element as an open and close pair and carries no namespace
		// declarations.
		Assert.Contains( "<note></note>", File.ReadAllText( path ) );
		Assert.DoesNotContain( "xmlns", File.ReadAllText( path ) );
		using( Stream stream = File.OpenRead( path ) ) Assert.Equal( new[] { 3, 1 }, ObjectXMLSerializer<Saved>.Load( stream ).values );
	}

	[Fact]
	public void PluralFormatProviderPicksTheSingularForOneAndThePluralOtherwise() {
		// A value of 1 takes the text before the semicolon; 3 and 0 both take the text after it.
		Assert.Equal( "1 apple, 3 pears, 0 figs", string.Format( new PluralFormatProvider(), "{0:apple;apples}, {1:pear;pears}, {2:fig;figs}", 1, 3, 0 ) );
	}

	static TexturePackerAtlas Atlas( string name, string source, string dest ) {
		return new TexturePackerAtlas { name = name, sourcePath = source, destPath = dest };
	}

	[Fact]
	public void TexturePackerAtlasGivesItsPathsFromTheAssetsFolderAndItsFileNames() {
		TexturePackerAtlas atlas = Atlas( "plants", "/home/me/game/Assets/Art/Plants", "Assets/Atlases/" );
		// With true, a path is cut to begin at its Assets segment and ends with a slash; a path
		// that has no Assets segment keeps its whole form and only gains the slash.
		Assert.Equal( new[] { "Assets/Art/Plants/", "Assets/Atlases/", "/outside/", "/outside/" }, new[] { atlas.GetSourcePath( true ), atlas.GetDestPath( true ),
			Atlas( "", "/outside", "/outside/" ).GetSourcePath(), Atlas( "", "/outside", "/outside/" ).GetDestPath( true ) } );
		// Without the flag the returned path, once made absolute, lands under
		// Application.dataPath.
		Assert.Equal( Application.dataPath + "/Art/Plants/", Path.GetFullPath( atlas.GetSourcePath() ) );
		Assert.Equal( Application.dataPath + "/Atlases/", Path.GetFullPath( atlas.GetDestPath() ) );
		Assert.Equal( "plants.png plants.txt plants.mat plants.prefab", string.Join( " ", atlas.GetTextureFileName(), atlas.GetDefinitionFileName(), atlas.GetMaterialFileName(), atlas.GetPrefabFileName() ) );
	}

	[Fact]
	public void CheckUnassignedAtlasesRemovesEachAtlasWithBothPathsAtTheAssetsFolder() {
		TexturePackerAtlasCollection atlases = new TexturePackerAtlasCollection();
		TexturePackerAtlas kept = Atlas( "kept", "Assets", "Assets/Out" ), other = Atlas( "other", "/p/Assets/In", "Assets" );
		foreach( TexturePackerAtlas atlas in new[] { Atlas( "a", "Assets", "/p/Assets/" ), Atlas( "b", "Assets/", "Assets" ), kept, Atlas( "c", "/p/Assets", "Assets" ), other } )
			atlases.AddAtlas( atlas );
		// a, b and c have both paths at the Assets folder itself, with or without a leading
		// directory or trailing slash, so they are removed; kept and other each have one path
		// below Assets.
		atlases.CheckUnassignedAtlases();
		Assert.Equal( new[] { kept, other }, atlases.GetAtlases() );
	}
}
