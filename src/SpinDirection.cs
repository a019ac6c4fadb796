/// <summary>
/// A choice of turning sense; Level gives each wheel forwards.
/// </summary>
public enum SpinDirection {
	forwards,
	backwards
}
