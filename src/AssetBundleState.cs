/// <summary>
/// The patch step that AssetBundleManager's progress bar follows.
/// </summary>
public enum AssetBundleState
{
	VersionCheck,
	DownLoad,
	BundleLoad
}
