using System;

/// <summary>
/// An error of the connection to the game's servers that the code does not handle. A message that
/// holds CODE_ERROR makes the log handlers and the login screen quit.
/// </summary>
public class UnmanagedPhotonErrorException : Exception
{
	public const string CODE_ERROR = "E_PHOTON";
}
