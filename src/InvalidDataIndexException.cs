using System;

/// <summary>
/// Thrown when a data source is asked for a cell at an index that cannot hold data, such as a
/// negative row.
/// </summary>
public class InvalidDataIndexException : Exception
{
	public InvalidDataIndexException(int row, int column, string source)
		: base(string.Format("{0} has no cell at row {1}, column {2}", source, row, column))
	{
	}
}
