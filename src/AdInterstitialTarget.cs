/// <summary>
/// Kinds of full-screen ad: a static image or a video.
/// </summary>
public enum AdInterstitialTarget
{
	Static,
	Video
}
