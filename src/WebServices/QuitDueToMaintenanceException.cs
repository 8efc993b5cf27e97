using System;

namespace WebServices
{
	/// <summary>
	/// The servers are down for maintenance. Its message starts with CODE_ERROR, by which the log
	/// handlers know it and quit.
	/// </summary>
	public class QuitDueToMaintenanceException : Exception
	{
		public const string CODE_ERROR = "E_MAINTENANCE";

		public QuitDueToMaintenanceException(string message) : base(CODE_ERROR + " " + message)
		{
		}
	}
}
