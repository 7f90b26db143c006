/// <summary>
/// Banner sizes grouped by device family; each name gives width by height.
/// </summary>
public enum AdMobBannerType
{
	iPhone_320x50,
	iPad_728x90,
	iPad_468x60,
	iPad_320x250,
}
