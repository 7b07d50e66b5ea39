/// <summary>
/// Gesture regions with explicit integer codes, where zero means no position.
/// </summary>
public enum GesturePosition
{
	NO_POSITION = 0,
	TOP         = 1,
	BOTTOM      = 2,
	LEFT        = 3,
	RIGHT       = 4,
	MIDDLE_VERTICAL = 5
}
