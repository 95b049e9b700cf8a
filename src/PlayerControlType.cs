public enum PlayerControlType
{
	Keyboard,
	Touch,
	// Saved by number: GameInfo's default of 2 is Tilt.
	Tilt
}
