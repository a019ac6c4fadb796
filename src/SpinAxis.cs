/// <summary>
/// A choice of one of the three axes: x, y or z.
/// </summary>
public enum SpinAxis {
	x,
	y,
	z
}
