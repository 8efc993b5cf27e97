using System;

/// <summary>
/// A list data source was read past its data.
/// </summary>
public class NoMoreDataException : Exception
{
	public NoMoreDataException(int row, int column, string source)
		: base(string.Format("{0} has no data at row {1}, column {2}", source, row, column))
	{
	}
}
