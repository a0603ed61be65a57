/// <summary>
/// States of a UIWindow. Closed comes first, so a new window is Closed.
/// </summary>
public enum WindowState
{
	Closed,
	Opening,
	Opened,
	Closing,
}
