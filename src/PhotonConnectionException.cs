using System;

/// <summary>
/// The connection to the game's servers failed. Its message starts with CODE_ERROR, by which the
/// log handlers know it and quit.
/// </summary>
public class PhotonConnectionException : Exception
{
	public const string CODE_ERROR = "E_CONNECTION";

	public PhotonConnectionException(string message) : base(CODE_ERROR + " " + message)
	{
	}
}
