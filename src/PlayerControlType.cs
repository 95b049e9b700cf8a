/// <summary>
/// The three control schemes; the "control" command parses them ignoring case.
/// </summary>
public enum PlayerControlType
{
	Keyboard,
	Touch,
	Tilt
}
