/// <summary>
/// UniWebView Toolbar position.
/// </summary>
public enum UniWebViewToolbarPosition {
	/// <summary>
	/// Toolbar will display on top of the web view.
	/// </summary>
	Top,
	/// <summary>
	/// Toolbar will display on bottom of the web view.
	/// </summary>
	Bottom
}
/// <summary>
/// UniWebView Transition type.
/// </summary>
public enum UniWebViewTransitionEdge {
	/// <summary>
	/// The none edge of the screen. This is same as <c>UniWebViewTransitionEdge.None</c>.
	/// </summary>
	None,
	/// <summary>
	/// The top edge of the screen. This is same as <c>UniWebViewTransitionEdge.Top</c>.
	/// </summary>
	Top,
	/// <summary>
	/// The left edge of the screen. This is same as <c>UniWebViewTransitionEdge.Left</c>.
	/// </summary>
	Left,
	/// <summary>
	/// The bottom edge of the screen. This is same as <c>UniWebViewTransitionEdge.Bottom</c>.
	/// </summary>
	Bottom,
	/// <summary>
	/// The right edge of the screen. This is same as <c>UniWebViewTransitionEdge.Right</c>.
	/// </summary>
	Right
}
