/*
 * Holds a list of colours and returns one per tank number.
 */
using UnityEngine;

public class PartyColours : ScriptableObject
{
	[SerializeField]
	private Color[] _colours;

	public Color GetColour(int tankNumber)
	{
		if (tankNumber > _colours.Length - 1)
		{
			Utility.Console.LogError("The number of players in this game session is invalid. There is no distinct colour defined for array index " + tankNumber.ToString());
			// With 5 colours, tank 7 logs an error and wraps to index 2.
			tankNumber %= _colours.Length;
		}
		return _colours[tankNumber];
	}
}
