/*
 * Holds one float per CharacterInputAxis value, with Reset zeroing them all and SetAxis or the
 * Axis indexer reading and writing single entries by the enum's integer value.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CharacterInputState
{
	/// <summary>
	/// Sized from the number of enum members, so indexing by (int) cast assumes the members' values
	/// run from 0 to that count minus 1.
	/// </summary>
	public float[] axisValues = new float[Enum.GetValues(typeof(CharacterInputAxis)).Length];

	public CharacterInputState()
	{
	}

	public void Reset()
	{
		Array.Clear(this.axisValues, 0, this.axisValues.Length);
	}

	public void SetAxis(CharacterInputAxis athlete, float e)
	{
		this.axisValues[(int)athlete] = e;
	}

	[IndexerName("Axis")]
	public float this[CharacterInputAxis athlete]
	{
		get
		{
			return this.axisValues[(int)athlete];
		}
		set
		{
			this.axisValues[(int)athlete] = value;
		}
	}
}
