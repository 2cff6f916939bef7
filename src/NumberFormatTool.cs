using System.Globalization;

/// <summary>
/// Formats numbers for labels and caps the values the game counts and shows.
/// </summary>
public static class NumberFormatTool
{
	/// <summary>
	/// The largest value gold totals and tallies reach.
	/// </summary>
	public const int MAX_NUMBER = 999999999;

	/// <summary>
	/// Digits grouped in thousands: 1234567 gives "1,234,567".
	/// </summary>
	public static string FormattedNumber(int n)
	{
		return n.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads a number out of part of a name, e.g. "3" of "Lane 3".
	/// </summary>
	public static int ParseInt(string s)
	{
		return int.Parse(s, CultureInfo.InvariantCulture);
	}
}
