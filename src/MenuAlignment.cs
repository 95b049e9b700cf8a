/// <summary>
/// Menu.SetMatrix maps Left and Center to their matrices and anything else to the right-anchored
/// one.
/// </summary>
public enum MenuAlignment
{
	Left,
	Center,
	Right
}
