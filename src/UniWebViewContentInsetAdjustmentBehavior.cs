/// <summary>
/// Lists the ways a web view's content insets may be adjusted.
/// </summary>
public enum UniWebViewContentInsetAdjustmentBehavior
{
	Automatic,
	ScrollableAxes,
	Never,
	Always
}
