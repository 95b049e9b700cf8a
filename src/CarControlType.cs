/// <summary>
/// Four kinds of car control; the values run from zero in order.
/// </summary>
public enum CarControlType{
	Player,
	Traffic,
	Menu,
	Opponent
}
