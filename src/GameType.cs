/// <summary>
/// The three game types; the "type" command parses them by name, ignoring case.
/// </summary>
public enum GameType
{
	Highway,
	TwoWay,
	OneOnOne
}
