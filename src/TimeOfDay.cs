/// <summary>
/// Day or night; the "time" command parses it ignoring case.
/// </summary>
public enum TimeOfDay
{
	Day,
	Night
}
