/*
 * Shared tuning values: animation and fade durations in seconds, background depths, the list clone
 * limit, image sizing scales and the data download address.
 */
using UnityEngine;

public class Constants {

	public const float LoadingProgressTime = 0.2f;
	public const float LoadingLogoShowTime = 3f;
	public const float LoadingFadeTime = 1f;

	public const float FadeTime	= 1f;

	public const float TrackedSignMoveTime = 1f;

	public const int BlackBackgroundOnBackDepth = -1;

	public const int BlackBackgroundOnTopDepth = 2;

	public const float ExitAnimationTime = 1f;

	public const float PollPointFadeTime = 0.5f;

	public const float MapPoiAnimationTime = 0.5f;

	public const float MapAnimationTime = 0.5f;

	/// <summary>
	/// The size map points animate to: half size on every axis.
	/// </summary>
	public static readonly Vector3 MapPoiAnimationScale = new Vector3( 0.5f, 0.5f, 0.5f );

	public const int ListCloneLimit = 7;

	public const float CarrouselAnimationTime = 0.5f;

	public const float ListScreenAnimationTime = 1f;

	public const float MapLabelTimer = 10f;

	public const float ScaledImageSize = 1060f;

	public static readonly Vector3 CardImageBackgroundHorizontalScale = new Vector3( 1.125f, 1.2f, 1f );
	/// <summary>
	/// The horizontal and vertical variants swap x and y, for example 1.125 by 1.2 against 1.2 by
	/// 1.125.
	/// </summary>
	public static readonly Vector3 CardImageBackgroundVerticalScale = new Vector3( 1.2f, 1.125f, 1f );
	public static readonly Vector3 ListImageBackgroundHorizontalScale = new Vector3( 0.825f, 0.775f, 1f );
	public static readonly Vector3 ListImageBackgroundVerticalScale = new Vector3( 0.775f, 0.825f, 1f );

	public const string DataDownloadUrl = "http://www3.botanic-data.example";

}
