/// <summary>
/// Nine named values; main is first, so it is the zero default.
/// </summary>
public enum CameraPosition {
	main, up, down, left, right, leftup, rightup, leftdown, rightdown
}
